/*
 * Reorders the axes of a child expression so that output axis i takes input axis perm[i], and the
 * output shape is the input shape read through the permutation. The public constructor checks the
 * permutation, and the protected constructor stores it. Eval evaluates the child on the work
 * stack. It then copies each element's terms and code cells onto the result stack in the new
 * element order, with separate paths for dense and sparse layouts.
 */
namespace evnerel.fusion
{
	public sealed class ExprPermuteDims : BaseExpression
	{
		private int[] Dperm;
		private Expression Expr;

		
		public ExprPermuteDims(int[] perm, Expression expr) : this(perm, expr, 1)
		{
			// Rejects three kinds of permutation: one whose length differs from the child's rank,
			// one with an index outside 0..rank-1, and one with a repeated index. Counting how
			// often each axis occurs catches repeats and gaps alike, because a repeat forces some
			// other count to zero.
			int[] shape = expr.GetShape();
			if (perm.Length != shape.Length)
			{
				throw new LengthError("Invalid dimension permutation length");
			}
			
			{
				int begin = 0, end = perm.Length;
				int[] counts = new int[end-begin > 0 ? end-begin : 0];
				{ int _tmp = 0; for (int _i = begin; _i < end; ++_i) counts[_tmp++] = 0; }
			
				foreach (int d in perm)
				{
					if (d < 0 || d >= shape.Length)
					{
						throw new LengthError("Invalid dimension permutation index");
					}
					++counts[d];
				}
			
				foreach (int c in counts)
				{
					if (c > 1 || c < 1)
					{
						throw new LengthError("Dimension permutation contains duplicates");
					}
				}
			}
		}
		
		/// <summary>
		/// This overload does no checking, and its int argument only selects it; the shape passed
		/// to the base comes from computeshape.
		/// </summary>
		protected internal ExprPermuteDims(int[] perm, Expression expr, int validated) : base(expr.GetModel(), computeshape(perm, expr.GetShape()))
		{
			Expr = expr;
			Dperm = evnerel.fusion.Utils.Tools.Arraycopy(perm);
		}

		public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
		{
			// The child is evaluated with the two stacks swapped, so its result lands on ws, where
			// it is popped and read while the result is allocated on rs.
			Expr.Recursive_eval(ws, rs, xs, cache_eval);
			ws.Pop_expr();
			int nd = ws.Nd;
			int nelem = ws.Nelem;
			int nnz = ws.Nnz;
			int codeatom = ws.Ncodeatom;
			bool hassp = ws.Hassp;
			int Shape_base = ws.Shape_base;
		
			// These are row-major strides: istride for the input shape and ostride for the
			// permuted output shape. For input shape (2,3) and perm (1,0), istride is (3,1), the
			// output shape is (3,2) and ostride is (2,1).
			long[] istride = new long[nd];
			istride[nd-1] = 1;
			for (int i = 1; i < nd; ++i)
			{
				istride[nd-i-1] = istride[nd-i] * ws.I32[Shape_base + nd-i];
			}
		
			long[] ostride = new long[nd];
			ostride[nd-1] = 1;
			for (int i = 1; i < nd; ++i)
			{
				ostride[nd-i-1] = ostride[nd-i] * ws.I32[Shape_base + Dperm[nd-i]];
			}
		
		
			int Ptr_base = ws.Ptr_base;
			int Sp_base = ws.Sp_base;
			int Nidxs_base = ws.Nidxs_base;
			int Cof_base = ws.Cof_base;
			int Code_base = ws.Code_base;
			int Codeptr_base = ws.Codeptr_base;
			int Cconst_base = ws.Cconst_base;
			int[] I32 = ws.I32;
			long[] I64 = ws.I64;
			double[] F64 = ws.F64;
		
			rs.Alloc_expr(nd, nelem, nnz, hassp, codeatom);
			int Ptr_base_r = rs.Ptr_base;
			int Shape_base_r = rs.Shape_base;
			int Nidxs_base_r = rs.Nidxs_base;
			int Sp_base_r = rs.Sp_base;
			int Cof_base_r = rs.Cof_base;
			int Code_base_r = rs.Code_base;
			int Codeptr_base_r = rs.Codeptr_base;
			int Cconst_base_r = rs.Cconst_base;
			int[] I32_r = rs.I32;
			long[] I64_r = rs.I64;
			double[] F64_r = rs.F64;
		
			for (int i = 0; i < nd; ++i) { I32_r[Shape_base_r + i] = I32[Shape_base + Dperm[i]]; }
		
		
			if (hassp)
			{
				// Each stored index is split into input coordinates and then recomposed in output
				// axis order. In the example, input index 5 is (1,2); k starts at 2 and becomes
				// 2*2+1 = 5, which is (2,1) in the 3x2 output.
				long[] ostride_sp = new long[nelem];
				long[] xs_sub      = new long   [nd];
		
				for (int i = 0; i < nelem; ++i)
				{
					long idx = I64[Sp_base + i];
					for (int j = 0; j < nd; ++j)
					{
						xs_sub[j] = idx / istride[j];
						idx %= istride[j];
					}
					long k = xs_sub[Dperm[0]];
					for (int j = 1; j < nd; ++j) { k = k * I32_r[Shape_base_r + j] + xs_sub[Dperm[j]]; }
					ostride_sp[i] = k;
				}
		
		
				int begin = 0, end = nelem;
				// The new indices are no longer ascending, so the elements are argsorted by them
				// and copied in that order, which keeps the result's sparse indices sorted.
				long[] sort_perm = new long[end-begin > 0 ? end-begin : 0];
				{ int _tmp = 0; for (int _i = begin; _i < end; ++_i) sort_perm[_tmp++] = _i; }
				CommonTools.ArgQsort(sort_perm, ostride_sp, null, 0, nelem);
		
				I32_r[Ptr_base_r] = 0;
				if (codeatom > 0)                I32_r[Codeptr_base_r] = 0;
		
				int cellptr         = 0;
				int nidxs_ptr       = 0;
		
		
					for (int i = 0; i < nelem; ++i)
				{
					long rsi = sort_perm[i];
					// Ptr gives each element's range of terms, and Codeptr gives each term's range
					// of code cells; both are rebuilt for the result as running totals.
					for (int cof_codeptr = I32[Ptr_base + rsi], vend = I32[Ptr_base + rsi+1]; cof_codeptr < vend; ++cof_codeptr)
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
							I32_r[Codeptr_base_r + nidxs_ptr + 1] = cellptr;
						}
						++ nidxs_ptr;
					}
					I64_r[Sp_base_r + i] = (ostride_sp[(int)rsi]);
					I32_r[Ptr_base_r + i+1] = (nidxs_ptr);
				}
			}
			else
			{
				I32_r[Ptr_base_r] = 0;
				if (codeatom > 0)          I32_r[Codeptr_base_r] = 0;
		
				int cellptr         = 0;
				int nidxs_ptr       = 0;
		
		
				// Dense path: output positions are walked in order, each is split into output
				// coordinates with ostride, and coordinate j is mapped back to input axis
				// Dperm[j]. Output position 3 is (1,1), which gives input index 1*1 + 1*3 = 4.
				for (int i = 0; i < nelem; ++i)
				{
					long k = 0;
					long x = i;
					for (int j = 0; j < nd; ++j)
					{
						k += x / ostride[j] * istride[Dperm[j]];
						x %= ostride[j];
					}
		
					for (int cof_codeptr = I32[Ptr_base + k], vend = I32[Ptr_base + k+1]; cof_codeptr < vend; ++cof_codeptr)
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
							I32_r[Codeptr_base_r + nidxs_ptr + 1] = cellptr;
						}
						++ nidxs_ptr;
					}
					I32_r[Ptr_base_r + i+1] = (nidxs_ptr);
				}
			}
		}
		

		/// <summary>
		/// Builds the output shape by reading the input shape at each entry of perm.
		/// </summary>
		private static int[] computeshape(int[] perm, int[] shape)
		{
			int _tmp = 0;
			int begin = 0, end = perm.Length;
			int[] nshape = new int[end-begin > 0 ? end-begin : 0];
			for (int _ind = begin; _ind < end; ++_ind) nshape[_tmp++] = shape[perm[_ind]];
			return nshape;
		}
	}
}
