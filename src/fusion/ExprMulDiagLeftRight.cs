/*
 * Builds a one-dimensional expression holding the diagonal of a product of a sparse constant
 * matrix m and a two-dimensional expression E. The matrix m is given as (row, column, value)
 * triplets sorted by row and then column. ExprMulDiagRight forms diag(E*m) and ExprMulDiagLeft
 * forms diag(m*E). Each Eval evaluates the operand onto the ws stack, then makes a counting pass
 * that sizes the result, allocates it on rs with Alloc_expr, and repeats the same traversal in a
 * second pass to write it. Scratch index arrays are taken from xs and cleared at the end, and each
 * Validate runs inside the public constructor chain, so shape and subscript errors are thrown at
 * construction.
 */
using evnerel.fusion.Utils;

/*
 * File:    ExprMulDiagLeftRight.cs
 */
namespace evnerel.fusion
{

	/// <summary>
	/// Diagonal of the product E*m, when the expression E is
	/// 2-dimensional. 
	/// </summary>
	public sealed class ExprMulDiagRight : BaseExpression
	{
		/// <summary>
		/// Opcodes appended to each copied term's code: CodeConst is paired with the matrix value
		/// in the cconst slot, then CodeMul follows, so every output term carries two atoms more
		/// than its input code.
		/// </summary>
		private const int CodeConst = 2;
		private const int CodeMul = 5;

		private Expression Expr;
		private double[] Mval;
		/// <summary>
		/// Triplet form of m: Msubi[k], Msubj[k] and Mval[k] describe one nonzero, and Validate
		/// requires them ordered by row, then strictly by column.
		/// </summary>
		private int[] Msubj, Msubi;
		/// <summary>
		/// Mdim0 x Mdim1 is the shape of m; Mdim1 also equals the operand's row count and is the
		/// length of the result.
		/// </summary>
		private int Mdim1, Mdim0;

		/// <summary>
		/// The int argument is not stored; the public constructor passes Validate's result here
		/// only so that validation runs before this constructor and its base call. The result shape
		/// is {mdim1}, the diagonal length of E*m.
		/// </summary>
		protected internal ExprMulDiagRight(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr, int validated) : base(expr.GetModel(), new int [] { mdim1})
		{
			Mdim0 = mdim0; Mdim1 = mdim1;
			Msubi = msubi; Msubj = msubj;
			Mval = mval;
			Expr = expr;
		}
		
		/// <param name="mdim0">Matrix dim0</param>
		/// <param name="mdim1">Matrix dim1</param>
		/// <param name="msubi">Matrix subi</param>
		/// <param name="msubj">Matrix subj</param>
		/// <param name="mval">Matrix vals</param>
		/// <param name="expr">Operand</param>
		public ExprMulDiagRight(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr) : this(mdim0, mdim1, msubi, msubj, mval, expr, Validate(mdim0, mdim1, msubi, msubj, mval, expr))
		{}

		/// <summary>
		/// Result element j is the sum over k of E[j,k]*m[k,j], so m's nonzeros are regrouped by
		/// column and each entry of m at (row k, column j) is paired with operand entry (j, k).
		/// Both branches make a counting pass and then a writing pass with the same traversal; the
		/// final checks throw if the two disagree.
		/// </summary>
		public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
		{
			// Fetch child expression data and store on W stack:
			Expr.Recursive_eval(ws, rs, xs, cache_eval); ws.Pop_expr();

			int[] wi = ws.I32; long[] wi8 = ws.I64; double[] wf = ws.F64;

			int ptrb, nidxsb, spb, cofb, codeb, codeptrb, cconstb;
			{
				int xnelem = ws.Nelem;
				bool hassp = ws.Hassp;
				int xncodeatom = ws.Ncodeatom;

				int shape = ws.Shape_base;
				int ptr = ws.Ptr_base;
				int sp = ws.Sp_base;
				int nidxs = ws.Nidxs_base;
				int cof = ws.Cof_base;
				int codeptr = ws.Codeptr_base;
				int code = ws.Code_base;
				int cconst = ws.Cconst_base;

				// dim0 x dim1 is the operand's shape; Validate tied these to m's shape at
				// construction, with dim1 == Mdim0 and dim0 == Mdim1.
				int dim0 = wi[shape + 0];
				int dim1 = wi[shape + 1];
				int mel = Mval.Length;
				// Counting sort of m's nonzeros by column: temp gets per-column counts at offset
				// column+1, prefix sums turn them into column starts, and the scatter fills jdx
				// with nonzero indices ordered by column, keeping row order inside a column.
				// Example: msubi=[0,1], msubj=[1,0], Mdim1=2 gives counts [0,1,1], starts [0,1,2],
				// and jdx=[1,0].
				int jdx = xs.Alloci32(mel); // Sorting
				int temp = xs.Alloci32(Mdim1 + 1); // Sorting
				int[] scratch = xs.I32;
				for (int i = 0, I = Mdim1 + 1; i < I; ++i)
				{
					scratch[temp + i] = 0;
				}

				for (int i = 0, I = mel; i < I; i++)
				{
					++scratch[temp + Msubj[i] + 1];
				}
				for (int i = 0, I = Mdim1; i < I; i++)
				{
					scratch[temp + i + 1] += scratch[temp + i];
				}

				for (int i = 0, I = mel; i < I; ++i)
				{
					scratch[jdx + scratch[temp + Msubj[i]]] = i;
					++scratch[temp + Msubj[i]];
				}

				// The scatter advanced each temp[c] to the end of column c; shifting right by one
				// and zeroing temp[0] restores the column starts.
				for (int i = 0, I = Mdim1; i < I; i++)
				{
					scratch[temp + Mdim1 - i] = scratch[temp + Mdim1 - i - 1];
				}
				scratch[temp] = 0;

				int nidxs_l = 0, nz = 0, nnzsp = 0;
				// Without sparsity the operand stores all dim0*dim1 elements, so the row-major
				// index Msubj*dim1+Msubi addresses ptr directly and every nonzero of m
				// contributes; each column group of m becomes one result element.
				if (! hassp)
				{
					// In this case nidxs_l at the end will represent the number of non-zeroes.
					for (int ki = 0; ki < mel;)
					{
						int csub = Msubj[scratch[jdx + ki]];
						int kflag = ki;
						for (; ki < mel && csub == Msubj[scratch[jdx + ki]];
							++ki)
						{
						}
						for (int k = kflag; k < ki; ++k)
						{
							int scol = Msubj[scratch[jdx + k]] * dim1 + Msubi[scratch[jdx + k]];
							// ptr[e+1]-ptr[e] is the term count of element e; with code present,
							// each term adds its own atom count plus two for the appended constant
							// and multiply.
							nidxs_l += wi[ptr + scol + 1] - wi[ptr + scol];
							if (xncodeatom > 0)
							{
								nz += wi[codeptr + wi[ptr + scol + 1]] - wi[codeptr + wi[ptr + scol]]
									+ 2*(wi[ptr + scol + 1] - wi[ptr + scol]);
							}
						}
						++nnzsp;
					}
				}
				else
				{
					// With a sparse operand, each column i of m is walked together with the
					// operand elements whose row sp/dim1 equals i, which relies on the operand's
					// sp being ascending. A merge of m's row against the operand's column sp%dim1
					// finds the pairs, and column i yields a result element only if some pair
					// matched.
					int jji = 0;
					int iii = 0;
					for (int i = 0, I = Mdim1; i < I; ++i)
					{
						int jji0 = jji, iii0 = iii;

						// jji0 a begin of the column in (subi, subj, val)
						for (; jji < mel && i == Msubj[scratch[jdx + jji]]; ++jji)
						{
						}
						// iii0 a begin of the column in the input expression
						for (; iii < xnelem && i == wi8[sp + iii] / dim1; ++iii)
						{
						}

						int iik = iii0, jjk = jji0;
						int nznnz = 0;
						while (iik < iii && jjk < jji)
						{
							if (wi8[sp + iik] % dim1 < Msubi[scratch[jdx + jjk]])
							{
								++iik;
							}
							else if (wi8[sp + iik] % dim1 > Msubi[scratch[jdx + jjk]])
							{
								++jjk;
							}
							else
							{
								nidxs_l +=  wi[ptr + iik + 1] - wi[ptr + iik];
								if (xncodeatom > 0)
								{
									nz += wi[codeptr + wi[ptr + iik + 1]] - wi[codeptr + wi[ptr + iik]]
										+ 2*(wi[ptr + iik + 1] - wi[ptr + iik]);
								}
								++nznnz;
								++iik;
								++jjk;
							}
						}
						if (nznnz > 0)
						{
							++nnzsp;
						}
					}

				}
				// The result needs its own sparsity pattern only when fewer than dim0 (equal to
				// Mdim1) diagonal entries are present. Otherwise sp is written into a temporary
				// I64 block from Alloci64 and released by Popi64 after writing, so both cases
				// write sp the same way.
				bool new_sp_flag = nnzsp < dim0;

				rs.Alloc_expr(1, nnzsp, nidxs_l, new_sp_flag, nz);
				ptrb = rs.Ptr_base;
				nidxsb = rs.Nidxs_base;
				spb = new_sp_flag ? rs.Sp_base : rs.Alloci64(nnzsp);
				cofb = rs.Cof_base;
				int shapeb = rs.Shape_base;
				codeb = rs.Code_base;
				codeptrb = rs.Codeptr_base;
				cconstb = rs.Cconst_base;
				long[] wi8l = rs.I64;
				double[] wfl = rs.F64;
				int[] wil = rs.I32;
				scratch = xs.I32;

				int p = 0, ii = 0; int sii = 0;
				// ptr and codeptr are prefix arrays: entry 0 is zero and entry k+1 is written once
				// element or term k is complete.
				wil[ptrb + 0] = 0;
				if (nz > 0)
				{
					wil[codeptrb + 0] = 0;
				}

				wil[shapeb + 0] = Mdim1;

				if (!hassp)
				{
					
					for (int ki = 0; ki < mel;)
					{
						int csub = Msubj[scratch[jdx + ki]];
						int kflag = ki;
						for (; ki < mel && csub == Msubj[scratch[jdx + ki]];
							++ki)
						{
						}
						for (int k = kflag; k < ki; ++k)
						{
							int xjj = scratch[jdx + k];
							int scol = Msubj[xjj] * dim1 + Msubi[xjj];
							for (int yi = wi[ptr + scol], ysi1 = wi[ptr + scol + 1];
								yi < ysi1; ++yi)
							{
								wi8l[nidxsb + p] = wi8[nidxs + yi];
								// Linear coefficients are scaled by the matrix value; terms with
								// code instead get the value appended to their program.
								wfl[cofb + p] = wf[cof + yi]*Mval[xjj];
								if (xncodeatom > 0)
								{
									for (int xi = wi[codeptr + yi], xsi1 = wi[codeptr + yi + 1];
										xi < xsi1; ++xi)
									{
										wil[codeb + ii] = wi[code + xi];
										wfl[cconstb + ii] = wf[cconst + xi];
										++ii;
									}
									wil[codeb + ii] = CodeConst;
									wfl[cconstb + ii] = Mval[xjj];
									++ii;
									wil[codeb + ii] = CodeMul;
									++ii;

									wil[codeptrb + p + 1] = ii;

								}
								++p;

							}
						}
						// A result element is indexed by the column of m, which is also the
						// diagonal position of E*m.
						wi8l[spb + sii] = csub;
						wil[ptrb + sii + 1] = p;
						++sii;
					}
				}
				else
				{
					int jji = 0;
					int iii = 0;
					for (int i = 0, I = Mdim1; i < I; ++i)
					{
						int jji0 = jji, iii0 = iii;

						// jji0 a begin of the column in (subi, subj, val)
						for (;jji < mel && i == Msubj[scratch[jdx + jji]]; ++jji)
						{
						}
						// iii0 a begin of the column in the input expression
						for (;iii < xnelem && i == wi8[sp + iii] / dim1; ++iii)
						{
						}

						int iik = iii0, jjk = jji0;
						int nznnz = 0;

						while (iik < iii && jjk < jji)
						{
							if (wi8[sp + iik] % dim1 < Msubi[scratch[jdx + jjk]])
							{
								++iik;
							}
							else if (wi8[sp + iik] % dim1 > Msubi[scratch[jdx + jjk]])
							{
								++jjk;
							}
							else
							{
								int xjj = scratch[jdx + jjk];
								for (int yi = wi[ptr + iik], ysi1 = wi[ptr + iik + 1];
									yi < ysi1; ++yi)
								{
									wi8l[nidxsb + p] = wi8[nidxs + yi];
									wfl[cofb + p] = wf[cof + yi]*Mval[xjj];
									if (xncodeatom > 0)
									{
										for (int xi = wi[codeptr + yi], xsi1 = wi[codeptr + yi + 1];
											xi < xsi1; ++xi)
										{
											wil[codeb + ii] = wi[code + xi];
											wfl[cconstb + ii] = wf[cconst + xi];
											++ii;
										}
										wil[codeb + ii] = CodeConst;
										wfl[cconstb + ii] = Mval[xjj];
										++ii;
										wil[codeb + ii] = CodeMul;
										++ii;
										wil[codeptrb + p + 1] = ii;

									}
									++p;
								}
								++nznnz;
								++iik;
								++jjk;
							}
						}
						if (nznnz > 0)
						{
							// A column with no matched pair writes nothing, just as the counting
							// pass left it out of nnzsp.
							wil[ptrb + sii + 1] = p;
							wi8l[spb + sii] = i;
							++sii;
						}
					}
				}
				if (! new_sp_flag)
				{
					rs.Popi64(nnzsp);
				}
				// p is the total number of terms written and sii the number of result elements;
				// both must equal the counts from the first pass.
				if (nidxs_l != p)
				{
					throw new UnexpectedError("Incorrect number of non-zeros");
				}
				if (nnzsp != sii)
				{
					throw new UnexpectedError("Incorrect number of elements");
				}
				// Releases the jdx and temp scratch taken from xs.
				xs.Clear();
			}
			return;
		}
		
		// Check input data consistency and throw exceptions in case of error
		//   mdim0, mdim1 - dimensions of the matrix
		//   msubi, msubj, mval - the matrix representation
		//   expr - the operand expression.
		private static int Validate(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr)
		{
			int[] expr_shape = expr.GetShape();
					
			// check dimensions - operation can be only applied to a matrix
			if (expr_shape.Length != 2)
				throw new DimensionError("Invalid operand dimensions");
					
			int dim0 = expr_shape[0];
			int dim1 = expr_shape[1];

					
			if (mdim0 < 0 || mdim1 < 0 || dim0 < 0 || dim1 < 0 )
				throw new DimensionError("Invalid operand dimensions");

			// E must be dim0 x dim1 and m must be dim1 x dim0, so E*m is square; for example, a
			// 3x4 operand needs a 4x3 matrix and gives 3 diagonal entries.
			if( mdim0 != dim1 || mdim1 != dim0 )
				throw new DimensionError("Mismatching operand dimensions");

					
			// check if the count of the row and column subscripts is equal to 
			// the number of non-zeros
			if ((msubi.Length != msubj.Length) || (msubi.Length != mval.Length))
				throw new LengthError("Invalid matrix data");
			int n = msubi.Length;
					
			bool suberr = false;
			// the subscripts should be in <0,dim-1> range
			for (int i = 0, I = n; i < I; ++i)
			{
				if ((msubi[i] < 0) || (msubi[i] >= mdim0) || (msubj[i] < 0) || (msubj[i] >= mdim1))
					suberr = true;
			}
			if (suberr)
			{
				throw new LengthError("Invalid matrix data");
			}
			// check if the subscripts are sorted (primarily by row and then by column)
			bool ordererr = false;
			for (int i = 0, I = n - 1; i < I; ++i)
			{
				// Strict ordering: a repeated (row, column) pair also counts as unsorted, so each
				// position of m appears at most once.
				if ((msubi[i] > msubi[i + 1]) || ((msubi[i] == msubi[i + 1]) && (msubj[i] >= msubj[i + 1])))
					ordererr = true;
			}
			if (ordererr)
			{
				throw new LengthError("Unsorted matrix data");
			}
			// The value only serves as an argument in the constructor chain.
			return 1;
		}
				
		public override string ToString()
		{
			return new StringBuffer()
				.A("ExprMulDiagRight(").A(Expr.ToString()).A(",m)")
				.ToString();
		}

	}

	/// <summary>
	///  Diagonal of the product m*expr, where the expression expr is
	///  2-dimensional.
	/// </summary>
	public sealed class ExprMulDiagLeft : BaseExpression
	{
		private const int CodeConst = 2;
		private const int CodeMul = 5;

		private Expression Expr;
		private double[] Mval;
		private int[] Msubj, Msubi;
		private int Mdim1, Mdim0;

		/// <summary>
		/// Result shape is {mdim0}, the diagonal length of m*E; as in ExprMulDiagRight, the int
		/// argument only makes Validate run first.
		/// </summary>
		protected internal ExprMulDiagLeft(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr, int validated) : base(expr.GetModel(), new int [] { mdim0})
		{
			Mdim0 = mdim0; Mdim1 = mdim1;
			Msubi = msubi; Msubj = msubj;
			Mval = mval;
			Expr = expr;
		}
		
		/// <param name="mdim0">Matrix rows.</param>
		/// <param name="mdim1">Matrix columns.</param>
		/// <param name="msubi">Matrix subi.</param>
		/// <param name="msubj">Matrix subj.</param>
		/// <param name="mval">Matrix non-zero values.</param>
		/// <param name="expr">Operand expression.</param>
		public ExprMulDiagLeft(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr) : this(mdim0, mdim1, msubi, msubj, mval, expr, Validate(mdim0, mdim1, msubi, msubj, mval, expr))
		{}

		/// <summary>
		/// Result element i is the sum over k of m[i,k]*E[k,i]. Because m is sorted by row, the
		/// dense branch groups m's nonzeros by Msubi directly, while the sparse branch reorders the
		/// operand's elements by column so they can be merged with m's rows.
		/// </summary>
		public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
		{
			// Fetch child expression data and store on W stack:
			Expr.Recursive_eval(ws, rs, xs, cache_eval); ws.Pop_expr();

			int[] wi = ws.I32; long[] wi8 = ws.I64; double[] wf = ws.F64;

			{
				int xnd = ws.Nd;
				int xnelem = ws.Nelem;
				bool hassp = ws.Hassp;
				int xncodeatom = ws.Ncodeatom;

				int ptr = ws.Ptr_base;
				int code = ws.Code_base;
				int cconst = ws.Cconst_base;
				int codeptr = ws.Codeptr_base;

				int shape = ws.Shape_base;
				int sp = ws.Sp_base;
				int nidxs = ws.Nidxs_base;
				int cof = ws.Cof_base;
				int mel = Msubi.Length;
	

				// The operand must still be a matrix at evaluation time.
				if (xnd != 2)
					throw new DimensionError("Invalid operator shape for multiplication");
				int dim1 = wi[shape + 1];

				// Assuming row-order of input

				if (!hassp)
				{
					int nnz = 0;
					int nz = 0;
					int nnzsp = 0;
					for (int ki = 0; ki < mel; )
					{
						int csub = Msubi[ki];
						for ( ;ki < mel && Msubi[ki] == csub; ++ki )
						{
							// Entry E[k,i] with k=Msubj and i=Msubi sits at row-major index
							// k*dim1+i, which indexes ptr directly because a dense operand stores
							// every element.
							int scol = Msubj[ki]*dim1 + Msubi[ki];
							nnz += wi[ptr + scol + 1] - wi[ptr + scol];
							if (xncodeatom > 0)
							{
								nz += wi[codeptr + wi[ptr + scol + 1]] - wi[codeptr + wi[ptr + scol]]
									+ 2*(wi[ptr + scol + 1] - wi[ptr + scol]);
							}
						}
						++nnzsp;
					}
					// A separate sparsity pattern is needed only when some of the Mdim0 rows of m
					// have no nonzeros; otherwise sp goes to a temporary block popped after
					// writing.
					bool new_sp_flag = nnzsp < Mdim0;
					rs.Alloc_expr(1, nnzsp, nnz, new_sp_flag, nz);

					int ptrb = rs.Ptr_base;
					int nidxsb = rs.Nidxs_base;
					int spb = new_sp_flag ? rs.Sp_base : rs.Alloci64(nnzsp);
					int cofb = rs.Cof_base;
					int shapeb = rs.Shape_base;
					int codeb = rs.Code_base;
					int codeptrb = rs.Codeptr_base;
					int cconstb = rs.Cconst_base;
					long[] wi8l = rs.I64;
					double[] wfl = rs.F64;
					int[] wil = rs.I32;
					wil[ptrb + 0] = 0;
					if (xncodeatom > 0)
					{
						wil[codeptrb + 0] = 0;
					}
					// The shape is the single dimension Mdim0; the writing pass below mirrors the
					// counting loop above, grouping by row of m.
					wil[shapeb + 0] = Mdim0;

					int p = 0, ii = 0, sii = 0;
					for (int ki = 0; ki < mel; )
					{
						int csub = Msubi[ki];
						for ( ; ki < mel && Msubi[ki] == csub; ++ki)
						{
							int scol = Msubj[ki] * dim1 + Msubi[ki];
							for (int yi = wi[ptr + scol], ysi1 = wi[ptr + scol + 1];
								yi < ysi1; ++yi)
							{
								wi8l[nidxsb + p] = wi8[nidxs + yi];
								wfl[cofb + p] = wf[cof + yi]*Mval[ki];
								if (nz > 0)
								{
									for (int xi = wi[codeptr + yi], xsi1 = wi[codeptr + yi + 1];
										xi < xsi1; ++xi)
									{
										wil[codeb + ii] = wi[code + xi];
										wfl[cconstb + ii] = wf[cconst + xi];
										++ii;
									}
									wil[codeb + ii] = CodeConst;
									wfl[cconstb + ii] = Mval[ki];
									++ii;
									wil[codeb + ii] = CodeMul;
									++ii;
									wil[codeptrb + p + 1] = ii;
								}
								++p;
							}
						}
						wil[ptrb + sii + 1] = p;
						wi8l[spb + sii] = csub;
						++sii;
					}

					if (!new_sp_flag)
					{
						rs.Popi64(nnzsp);
					}
				}
				else
				{
					// Counting sort of the operand's elements by column sp%dim1: cnt holds counts
					// at column+1, prefix sums give column starts, and jdx gets element positions
					// grouped by column, keeping sp order, and so row order, inside each column.
					// Example: dim1=3 and sp=[1,3,4] have columns 1,0,1, giving counts [0,1,2,0],
					// starts [0,1,3,3] and jdx=[1,0,2].
					int cnt = xs.Alloci32(dim1 + 1);
					int jdx = xs.Alloci32(xnelem);
					xs.Alloci32(Mdim0 + 1);
					int[] scratch = xs.I32;

					int nz = 0;
					int nnz = 0; int nnzsp = 0;
					for (int i = 0, I = dim1 + 1; i < I; ++i )
					{
						scratch[cnt + i] = 0;
					}
					for (int i = 0, I = xnelem; i < I;++i )
					{
						++scratch[cnt + wi8[sp + i] % dim1 + 1];
					}
					for (int i = 0, I = dim1; i < I; ++i)
					{
						scratch[cnt + i + 1] += scratch[cnt + i];
					}
					for (int i = 0, I = xnelem; i < I; ++i)
					{
						long isub = wi8[sp + i] % dim1;
						scratch[jdx + scratch[cnt + isub]] = i;
						++scratch[cnt + isub];
					}
					for (int i = 0, I = dim1; i < I; ++i)
					{
						scratch[cnt + dim1 - i] = scratch[cnt + dim1 - i - 1];
					}
					scratch[cnt] = 0;
					
					int jj = 0, nnzi = 0;
					// The outer merge compares m's row Msubi[jj] with the operand column; on a
					// match both sides skip past their whole group with that index, then an inner
					// merge pairs m's column Msubj with the operand row sp/dim1.
					while (jj < mel && nnzi < xnelem)
					{
						if (Msubi[jj] < wi8[sp + scratch[jdx + nnzi]] % dim1)
						{
							++jj;
						}
						else if (Msubi[jj] > wi8[sp + scratch[jdx + nnzi]] % dim1)
						{
							++nnzi;
						}
						else
						{
							long common_isub = wi8[sp + scratch[jdx + nnzi]] % dim1;
							int froji = jj;
							for ( ; jj < mel && Msubi[jj] == Msubi[froji]; ++jj)
							{
							}
							int frozi = nnzi;
							for ( ; nnzi < xnelem && wi8[sp + scratch[jdx + nnzi]] % dim1 == common_isub; ++nnzi)
							{
							}
							int jk = frozi, ii1 = froji;
							int nznnz = 0;
							while (ii1 < jj && jk < nnzi)
							{
								int yi = scratch[jdx + jk];
								if (Msubj[ii1] < wi8[sp + yi] / dim1)
								{
									++ii1;
								}
								else if (Msubj[ii1] > wi8[sp + yi]/dim1)
								{
									++jk;
								}
								else
								{
									nnz += wi[ptr + yi + 1] - wi[ptr + yi];
									if (xncodeatom > 0)
									{
										nz += wi[codeptr + wi[ptr + yi + 1]] - wi[codeptr + wi[ptr + yi]]
											+ 2*(wi[ptr + yi + 1] - wi[ptr + yi]);
									}
									++nznnz;
									++ii1;
									++jk;
								}
							}
							
							if (nznnz > 0)
							{
								++nnzsp;
							}
						}
					}

					// Same rule as the dense branch: a separate sparsity pattern only when fewer
					// than Mdim0 rows produced a result element.
					bool new_sp_flag = nnzsp < Mdim0;
					rs.Alloc_expr(1, nnzsp, nnz, new_sp_flag, nz);

					int ptrb = rs.Ptr_base;
					int nidxsb = rs.Nidxs_base;
					int spb = new_sp_flag ? rs.Sp_base : rs.Alloci64(nnzsp);
					int cofb = rs.Cof_base;
					int shapeb = rs.Shape_base;
					int codeb = rs.Code_base;
					int codeptrb = rs.Codeptr_base;
					int cconstb = rs.Cconst_base;
					long[] wi8l = rs.I64;
					double[] wfl = rs.F64;
					int[] wil = rs.I32;

					int p = 0, ii = 0, sii = 0, nnz1 = 0;
					int jj1 = 0;
					wil[ptrb + 0] = 0;
					if (xncodeatom > 0)
					{
						wil[codeptrb + 0] = 0;
					}
					wil[shapeb + 0] = Mdim0;
					// Writing pass that repeats the counting merge step for step, so p and sii
					// must reach the totals counted above.
					while (jj1 < Mval.Length && nnz1 < xnelem)
					{
						if (Msubi[jj1] < wi8[sp + scratch[jdx + nnz1]] % dim1)
						{
							++jj1;
						}
						else if (Msubi[jj1] > wi8[sp + scratch[jdx + nnz1]] % dim1)
						{
							++nnz1;
						}
						else
						{
							long common_isub = wi8[sp + scratch[jdx + nnz1]] % dim1;
							int froji = jj1;
							for ( ;jj1 < Mval.Length && Msubi[jj1] == Msubi[froji]; ++jj1)
							{
							}
							int frozi = nnz1;
							for ( ;nnz1 < xnelem && wi8[sp + scratch[jdx + nnz1]] % dim1 == common_isub; ++nnz1)
							{
							}
							int jk = frozi, ii1 = froji;
							// The row of m shared by this group becomes the result's sparsity
							// entry if any pair matches.
							int ismatched = Msubi[froji];
							int nznnz = 0;
							while( ii1 < jj1 && jk < nnz1)
							{
								int yi = scratch[jdx + jk];
								if (Msubj[ii1] < wi8[sp + yi]/dim1)
								{
									++ii1;
								}
								else if (Msubj[ii1] > wi8[sp + yi]/dim1)
								{
									++jk;
								}
								else
								{
									
									for (int xi = wi[ptr + yi], xsi1 = wi[ptr + yi + 1];
										xi < xsi1; ++xi)
									{
										wi8l[nidxsb + p] = wi8[nidxs + xi];
										wfl[cofb + p] = wf[cof + xi]*Mval[ii1];
										if (xncodeatom > 0)
										{
											for (int xii = wi[codeptr + xi], xii1 = wi[codeptr + xi + 1];
												xii < xii1; ++xii)
											{
												wil[codeb + ii] = wi[code + xii];
												wfl[cconstb + ii] = wf[cconst + xii];
												++ii;
											}
											wil[codeb + ii] = CodeConst;
											wfl[cconstb + ii] = Mval[ii1];
											++ii;
											wil[codeb + ii] = CodeMul;
											++ii;
											wil[codeptrb + p + 1] = ii;
										}
										++p;
									}
									++nznnz;
									++ii1;
									++jk;
								}
							}
							
							if (nznnz > 0)
							{
								wil[ptrb + sii + 1] = p;
								wi8l[spb + sii] = ismatched;
								++sii;
							}
						}
					}
					// The counting and writing passes must agree on both the term count and the
					// element count.
					if (nnz != p)
					{
						throw new UnexpectedError("Internal: Incorrect number of non-zeros");
					}
					if (nnzsp != sii)
					{
						throw new UnexpectedError("Internal: Incorrect number of elements");
					}
					if (!new_sp_flag)
					{
						rs.Popi64(nnzsp);
					}
				}
				
			}
			// Clears the scratch taken from xs; the dense branch took none.
			xs.Clear();
			return;
		}
		
		// Check input data consistency and throw exceptions in case of error
		//   mdim0, mdim1 - dimensions of the matrix
		//   msubi, msubj, mval - the matrix representation
		//   expr - the operand expression.
		private static int Validate(int mdim0, int mdim1, int[] msubi, int[] msubj, double[] mval, Expression expr)
		{
			int[] expr_shape = expr.GetShape();
					 
			// check dimensions - operation can be only applied to a matrix
			if (expr_shape.Length != 2)
				throw new DimensionError("Invalid operand dimensions");
					
			int dim0 = expr_shape[0];
			int dim1 = expr_shape[1];

					
			if (mdim0 < 0 || mdim1 < 0 )
				throw new DimensionError("Invalid operand dimensions");

			// m is mdim0 x mdim1 and the operand must have the transposed shape mdim1 x mdim0, so
			// m*E is mdim0 x mdim0.
			if( mdim1 != dim0 || mdim0 != dim1 )
				throw new DimensionError("Mismatching operand dimensions");

					
			// check if the count of the row and column subscripts is equal to 
			// the number of non-zeros
			if ((msubi.Length != msubj.Length) || (msubi.Length != mval.Length))
				throw new LengthError("Invalid matrix data");
			int n = msubi.Length;
					
			bool suberr = false;
			// the subscripts should be in <0,dim-1> range
			for (int i = 0, I = n; i < I; ++i)
			{
				if ((msubi[i] < 0) || (msubi[i] >= mdim0) || (msubj[i] < 0) || (msubj[i] >= mdim1))
					suberr = true;
			}
			if (suberr)
			{
				throw new LengthError("Invalid matrix data");
			}
			// check if the subscripts are sorted (primarily by row and then by column)
			bool ordererr = false;
			for (int i = 0, I = n - 1; i < I; ++i)
			{
				// Strict ordering: a repeated (row, column) pair also counts as unsorted.
				if ((msubi[i] > msubi[i + 1]) || ((msubi[i] == msubi[i + 1]) && (msubj[i] >= msubj[i + 1])))
					ordererr = true;
			}
			if (ordererr)
			{
				throw new LengthError("Unsorted matrix data");
			}
			return 1;
		}
				
		public override string ToString()
		{
			// The matrix is shown only as m, without its entries.
			return new StringBuffer()
				.A("ExprMulDiagLeft(m,").A(Expr.ToString()).A(")")
				.ToString();
		}

	}
}
