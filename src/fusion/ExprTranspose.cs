/*
 * Transposes a two-dimensional expression, turning an m x n child into an n x m result; both the
 * constructor and Eval reject any other rank. Eval evaluates the child onto the work stack, pops
 * it and writes the result to rs, ordering elements by the child's column. A transpose of a
 * transpose skips both steps and evaluates the inner expression straight into rs. Sparse input is
 * reordered with a counting sort whose scratch space on xs is cleared at the end.
 */
namespace evnerel.fusion
{
	public sealed class ExprTranspose : BaseExpression
	{		
		private Expression Expr;
		public ExprTranspose(Expression expr)
			: base(expr.GetModel(), transposeShape(expr.GetShape()))
		{
			Expr = expr;
		}

		public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
		{
			Expression e = Expr;
		
			// Two transposes cancel, so the inner expression is evaluated directly into rs, with
			// the stacks in their normal order and nothing popped.
			if (e is ExprTranspose)
			{
				((ExprTranspose)e).Expr.Recursive_eval(rs, ws, xs, cache_eval);
				return;
			}
		
			e.Recursive_eval(ws, rs, xs, cache_eval);
			ws.Pop_expr();
		
			if (ws.Nd != 2)
				throw new DimensionError("Invalid operand dimensions");
		
			int Shape_base = ws.Shape_base;
			int nelem = ws.Nelem;
			int nnz = ws.Nnz;
			bool hassp = ws.Hassp;
			int codeatom = ws.Ncodeatom;
			int Ptr_base = ws.Ptr_base;
			int Sp_base = ws.Sp_base;
			int Nidxs_base = ws.Nidxs_base;
			int Cof_base = ws.Cof_base;
			int Code_base = ws.Code_base;
			int Codeptr_base = ws.Codeptr_base;
			int Cconst_base = ws.Cconst_base;
		
			// n_in is the child's row count and n_out is its column count; the result has n_out
			// rows of n_in entries each.
			int n_in  = ws.I32[Shape_base],
				n_out = ws.I32[Shape_base + 1];
		          
			int[] I32 = ws.I32;
			long[] I64 = ws.I64;
			double[] F64 = ws.F64;
		
			rs.Alloc_expr(2, nelem, nnz, hassp, codeatom);
		
			int Ptr_base_r = rs.Ptr_base;
			int Nidxs_base_r = rs.Nidxs_base;
			int Sp_base_r = rs.Sp_base;
			int Cof_base_r = rs.Cof_base;
			int Shape_base_r = rs.Shape_base;
			int Code_base_r = rs.Code_base;
			int Codeptr_base_r = rs.Codeptr_base;
			int Cconst_base_r = rs.Cconst_base;
		
			int[]      I32_r = rs.I32;
			long[] I64_r = rs.I64;
			double[] F64_r = rs.F64;
		
			I32_r[Shape_base_r+      0] = n_out;
			I32_r[Shape_base_r+      1] = n_in;
			I32_r[Ptr_base_r] = 0;
		
			if (codeatom > 0)               I32_r[Codeptr_base_r] = 0;
		
			if (hassp)
			{
				// This is a stable counting sort of the elements by column (index mod n_out). tmp
				// counts each column at offset +1, the prefix sum turns those counts into start
				// positions, and each placement advances its start. Because placement is stable,
				// elements of one column keep their input order.
				int perm        = xs.Alloci32(nelem);
				int tmp         = xs.Alloci32(n_out + 1);
		
				int[] I32_x = xs.I32;
		
				for (int i = 0; i < n_out+1; ++i) { I32_x[tmp + i] = 0; }
		
						for (int i = 0; i < nelem; ++i) { I32_x[(int)(tmp + (int)((I64[Sp_base + i] % n_out) + 1))]++; }
				for (int i = 0; i < n_out; ++i) { I32_x[tmp + i+1] += I32_x[tmp + i]; }
		
				for (int i = 0; i < nelem; ++i)
				{
					long bi = (I64[Sp_base + i] % n_out);
					I32_x[perm + I32_x[tmp + (int)(bi)]] = i;
					++I32_x[tmp + (int)(bi)];
				}
								
				int cellptr        = 0,
					nidxs_ptr      = 0,
					outptr_ptr     = 0;
		
				I32_r[Ptr_base_r] = 0;
		
				for (int k = 0; k < nelem; ++k)
				{
					int i = I32_x[perm + k];
					for (int cof_codeptr = I32[Ptr_base + i], vend = I32[Ptr_base + i+1]; cof_codeptr < vend; ++cof_codeptr)
					{
						I64_r[Nidxs_base_r + nidxs_ptr] = (I64[Nidxs_base + cof_codeptr]);
						F64_r[Cof_base_r + nidxs_ptr] = (F64[Cof_base + cof_codeptr]);
		
		                if (codeatom > 0)
						{
							for (int c = I32[Codeptr_base + cof_codeptr], vendc = I32[Codeptr_base + cof_codeptr+1]; c < vendc; ++c)
							{
								I32_r[Code_base_r + cellptr] = (I32[Code_base + c]);
								F64_r[Cconst_base_r + cellptr] = (F64[Cconst_base + c]);
								++cellptr;
							}
		
							I32_r[Codeptr_base_r + nidxs_ptr+1] = cellptr;
						}
						++nidxs_ptr;
					}
							I32_r[Ptr_base_r + (outptr_ptr+1)] = nidxs_ptr;
					
					// Child index r*n_out + c becomes c*n_in + r. For a 2x3 child, index 4 is
					// (1,1) and becomes 1*2+1 = 3, which is the (1,1) entry of the 3x2 result.
					long bj = (I64[Sp_base + i] / n_out);
					long bi = (I64[Sp_base + i] % n_out);
					I64_r[Sp_base_r + outptr_ptr] = (bi*n_in + bj); ++outptr_ptr;
				}
			}
			else
			{
				int cellptr        = 0,
					nidxs_ptr      = 0,
					outptr_ptr     = 0;
		
				I32_r[Ptr_base_r] = 0;
		
				// Dense path: result positions are walked row by row, and each reads child element
				// i_in*n_out + i_out, the same entry with its coordinates swapped.
				for (int i_out = 0; i_out < n_out; ++i_out)
				{
					for (int i_in = 0; i_in < n_in; ++i_in)
					{
						int qi = i_in*n_out + i_out;
		
						for (int cof_codeptr = I32[Ptr_base + qi], vend = I32[Ptr_base + qi+1]; cof_codeptr < vend; ++cof_codeptr)
						{
							I64_r[Nidxs_base_r + nidxs_ptr] = (I64[Nidxs_base + cof_codeptr]);
							F64_r[Cof_base_r + nidxs_ptr] = (F64[Cof_base + cof_codeptr]);
		
		                    if (codeatom > 0)
							{
								for (int c = I32[Codeptr_base + cof_codeptr], vendc = I32[Codeptr_base + cof_codeptr+1]; c < vendc; ++c)
								{
									I32_r[Code_base_r + cellptr] = (I32[Code_base + c]);
									F64_r[Cconst_base_r + cellptr] = (F64[Cconst_base + c]);
									++cellptr;
								}
								I32_r[Codeptr_base_r + nidxs_ptr+1] = cellptr;
							}
							++nidxs_ptr;
						}
		
						I32_r[(Ptr_base_r) + (outptr_ptr+1)] = nidxs_ptr;
						++outptr_ptr;
					}
				}
			}
		
		
			// Releases the scratch arrays that the sparse path took from xs.
			xs.Clear();
		}
		
		public override string ToString()
		{
			return new evnerel.fusion.Utils.StringBuffer().A("ExprTranspose(").A(Expr.ToString()).A(")").ToString();
		}


		private static int[] transposeShape(int[] shape)
		{
			if (shape.Length != 2)
				throw new DimensionError("Invalid operand dimensions");
			return new int[]{shape[1], shape[0]};
		}
	}
}
