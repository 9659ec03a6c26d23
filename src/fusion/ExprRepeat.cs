/*
 * Stacks N copies of a child expression along one axis. When the axis exists, its length is
 * multiplied by N; when it equals the rank, a new trailing axis of length N is added. getshape
 * fixes the declared shape at construction. Eval evaluates the child, pops it and writes each
 * block of the child N times in a row onto the result stack, with separate dense and sparse paths.
 * Element, term and code-cell counts all grow by the factor N.
 */
namespace evnerel.fusion
{
	public sealed class ExprRepeat : BaseExpression
	{
		private int N;
		private int Dim;
		private Expression Expr;

	
		public ExprRepeat(Expression expr, int dim, int n) : base(expr.GetModel(), getshape(expr, dim, n))
		{
			Expr = expr;
			Dim = dim;
			N = n;
		}

		public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
		{
			Expr.Recursive_eval(ws, rs, xs, cache_eval);
			ws.Pop_expr();
			int nd = ws.Nd, Shape_base = ws.Shape_base;
			int nelem = ws.Nelem,             nnz = ws.Nnz,
				codeatom = ws.Ncodeatom;
			bool hassp = ws.Hassp;
		
			int Ptr_base = ws.Ptr_base,
				Sp_base = ws.Sp_base,
				Nidxs_base = ws.Nidxs_base,
				Cof_base = ws.Cof_base,
				Code_base = ws.Code_base,
				Codeptr_base = ws.Codeptr_base,
				Cconst_base = ws.Cconst_base;
		
			int[]      I32 = ws.I32;
			long[] I64 = ws.I64;
			double[] F64 = ws.F64;

			// A new trailing axis is added only when Dim is not below the child's rank.
			int _nd =   Dim<nd ? nd : nd+1;
			int _nelem = nelem * N;
			int _nnz   = nnz   * N;
			int _codeatom = codeatom * N;
		
		
			rs.Alloc_expr(_nd, _nelem, _nnz, hassp, _codeatom);
		
			int[] I32_r = rs.I32;
			long[] I64_r = rs.I64;
			double[] F64_r = rs.F64;
		
			int Shape_base_r = rs.Shape_base;
			int Ptr_base_r = rs.Ptr_base;
			int Sp_base_r = rs.Sp_base;
			int Nidxs_base_r = rs.Nidxs_base;
			int Cof_base_r = rs.Cof_base;
			int Code_base_r = rs.Code_base;
			int Codeptr_base_r = rs.Codeptr_base;
			int Cconst_base_r = rs.Cconst_base;
		
			// The child is viewed as preshape x dimsize x postsize, with a missing axis counted as
			// length 1. For shape (2,3), Dim 1 and N 2, this gives preshape 2, dimsize 3, postsize
			// 1 and dimiter 6, so the output shape is (2,6).
			int preshape = 1;
			for (int i = 0; i < Dim; ++i)             preshape *= I32[Shape_base + i];
			int dimsize  = (Dim < nd) ? I32[Shape_base + Dim] : 1;
			int dimiter  = N * dimsize;
			int postsize = 1;
			for (int i = Dim+1; i < nd; ++i)           postsize *= I32[Shape_base + i];
		
			for (int i = 0; i < nd; ++i)   I32_r[Shape_base_r + i] = I32[Shape_base + i];
			I32_r[Shape_base_r + Dim] = dimiter;
		
		
			I32_r[Ptr_base_r] = 0;
			if (_codeatom != 0)
				I32_r[Codeptr_base_r] = 0;
		
			if (hassp)
			{
				int cellptr        = 0,
					cell_codeptr   = 0,
					nidxs_ptr      = 0;
		
				// Sparse path: consecutive indices below the next multiple of dimsize*postsize are
				// taken as one pre-axis block, so a block's entries must be adjacent, as they are
				// in ascending order. Each block is emitted N times before the loop moves on.
				long blk_ubound = 0;
				for (int i = 0; i < nelem; )
				{
					long v = I64[Sp_base + i];
					int blk_size = dimsize*postsize;
					blk_ubound = (v - v % blk_size) + blk_size;
		
					/* find end of the subvector */
					int blk_beg = i;
					for (++i; i < nelem && I64[Sp_base + i] < blk_ubound; ++i) { /* nop */ }
					int blk_end = i; /* point `i' behind the last instance of this vector */
		
		
					for (int ii = 0; ii < N; ++ii)
					{
						for (int j = blk_beg; j < blk_end; ++j)
						{
							// The index is split around the repeated axis, and its coordinate is
							// shifted by ii*dimsize. In the example, index 4 splits into pre 1, c
							// 1, post 0; copy ii=1 maps it to (1*6+3+1)*1+0 = 10, which is (1,4)
							// of the 2x6 result.
							long pre_c = I64[Sp_base + j] / (dimsize*postsize);
							long c     = (I64[Sp_base + j] / postsize) % dimsize;
							long post  = I64[Sp_base + j] % postsize;
						
							for (int cof_codeptr = I32[Ptr_base + j], vend = I32[Ptr_base + j+1]; cof_codeptr < vend; ++cof_codeptr)
							{
								I64_r[Nidxs_base_r + nidxs_ptr] = (I64[Nidxs_base + cof_codeptr]);
								F64_r[Cof_base_r + nidxs_ptr] = (F64[Cof_base + cof_codeptr]);
		
								if (codeatom > 0)
								{
									for (int cc = I32[Codeptr_base + cof_codeptr], vendc = I32[Codeptr_base + cof_codeptr+1]; cc < vendc; ++cc)
									{
										I32_r[Code_base_r + cellptr] = (I32[Code_base + cc]);
										F64_r[Cconst_base_r + cellptr] = (F64[Cconst_base + cc]);
										++cellptr;
									}
									I32_r[Codeptr_base_r + nidxs_ptr + 1] = cellptr;
								}
								++nidxs_ptr;
							}
							I32_r[Ptr_base_r + cell_codeptr + 1] = nidxs_ptr;
							I64_r[Sp_base_r + cell_codeptr] = (((pre_c*dimiter + ii*dimsize + c)*postsize) + post);
							++cell_codeptr;
						}
					}
		
				}
			}
			else
			{
				int cellptr        = 0,
					cell_codeptr   = 0,
					nidxs_ptr      = 0;
		
		
				// Dense path: for each pre-axis index, the contiguous run of dimsize*postsize
				// elements is copied N times, so whole copies follow each other rather than
				// interleaving element by element.
				for (int i = 0; i < preshape; ++i) for (int ii = 0; ii < N; ++ii)
				{
					int q = i*dimsize*postsize;
					for (int c = 0; c < dimsize*postsize; ++c, ++q)
					{
						for (int cof_codeptr = I32[Ptr_base + q], vend = I32[Ptr_base + q+1]; cof_codeptr < vend; ++cof_codeptr)
						{
							I64_r[Nidxs_base_r + nidxs_ptr] = (I64[Nidxs_base + cof_codeptr]);
							F64_r[Cof_base_r + nidxs_ptr] = (F64[Cof_base + cof_codeptr]);
		
							if (codeatom > 0)
							{
								for (int cc = I32[Codeptr_base + cof_codeptr], vendc = I32[Codeptr_base + cof_codeptr+1]; cc < vendc; ++cc)
								{
									I32_r[Code_base_r + cellptr] = (I32[Code_base + cc]);
									F64_r[Cconst_base_r + cellptr] = (F64[Cconst_base + cc]);
									++cellptr;
								}
								I32_r[Codeptr_base_r + nidxs_ptr + 1] = cellptr;
							}
							++nidxs_ptr;
						}
						I32_r[Ptr_base_r + cell_codeptr + 1] = nidxs_ptr;
						++cell_codeptr;
					}
				}
			}
		}	
	
		/// <summary>
		/// When dim is an existing axis, that entry of the array from GetShape is multiplied by n
		/// and the array is returned. When dim equals the rank, a longer array ending in n is
		/// returned.
		/// </summary>
		private static int[] getshape(Expression e, int dim, int n)
		{
			int[] shape = e.GetShape();
			int size    = shape.Length;
			if (dim < size)
			{
				shape[dim] *= n;
				return shape;
			}
			else
			{			
				int[] nshape        = (dim == size) ? new int[size+1] : shape;
				{ int _tmp =         (0); for (int _i =(0); _i <size; ++_i) nshape[_tmp++] = shape[_i]; }

				nshape[dim]     = n;
				return        nshape;
			}
		}

		public override string ToString()
		{
			return new evnerel.fusion.Utils.StringBuffer().A("ExprRepeat(dim=").A(Dim).A(",").A(Expr.ToString()).A(")").ToString();
		}
	}
}
