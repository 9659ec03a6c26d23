using evnerel.fusion.Utils;

/*
 * File:    ExprMulElement.cs
 */
namespace evnerel.fusion
{
	/// <summary>
	/// Multiplication expression.
	/// 
	/// This expression class implements the expression:
	/// M * X where X is an n-dimensional array.
	/// </summary>
	public sealed class ExprMulElement : BaseExpression
	{
		private const int CodeConst = 2;
		private const int CodeMul = 5;

		private Expression Expr;
		private long[] Msp;
		private double[] Mcof;

		/// <summary>
		/// The constructor creates an expression
		/// that represents M * X where X is an
		/// n-dimensional array.
		/// </summary>
		///
		///<param name="mcof">Coefficients of M. Length must correspond to msp.</param>
		///<param name="msp">Sorted linear subscripts of M</param>
		///<param name="expr">The operand X.</param>
		public ExprMulElement(double[] mcof, long[] msp, Expression expr) : this(mcof, msp, expr, 1)
		{
			// Runs after the validated chained constructor has already stored the fields, so bad
			// data is reported only once the object is built.
			int[] exprshape = expr.GetShape();

			if (mcof.Length != msp.Length)
			{
				throw new LengthError("Invalid matrix specification");
			}

			long muldimsz = Set.Size(exprshape);

			bool suberr = false;
			// the subscripts should be in <0,dim-1> range
			for (int i = 0, I = msp.Length; i < I; ++i)
			{
				// Subscripts are linear indices into the operand's shape, so they must lie in [0,
				// product of dims).
				if (msp[i] < 0 || msp[i] >= muldimsz)
					suberr = true;
			}
			bool ordererr = false;
			// given subscripts must be sorted
			for (int i = 0, I = msp.Length - 1; i < I; ++i)
			{
				{
					// Strictly increasing, so duplicates are rejected; both merges depend on this.
					if (msp[i] >= msp[i + 1])
						ordererr = true;
				}
			}

			if (suberr)
				throw new IndexError("Invalid matrix data");
			if (ordererr)
				throw new IndexError("Matrix data not sorted");
		}

		/// <summary>
		/// The result keeps the operand's shape; only positions present in M can be nonzero.
		/// </summary>
		protected internal ExprMulElement(double[] cof, long[] msp, Expression expr, int validated) : base(expr.GetModel(), expr.GetShape())
		{
			Expr = expr;
			Mcof = cof;
			Msp = msp;
		}
        
		
		public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
		{
			// Fetch child expression data and store on W stack:
			Expr.Recursive_eval(ws, rs, xs, cache_eval); ws.Pop_expr();

			{
				int xnd      = ws.Nd;
				int xnelem   = ws.Nelem;
				int xncodeatom  = ws.Ncodeatom;
				bool hassp   = ws.Hassp;
	
				int shapei    = ws.Shape_base;
				int ptri      = ws.Ptr_base;
				int nidxsi   = ws.Nidxs_base;
				int spi       = ws.Sp_base;
			    int cofi      = ws.Cof_base;
			    int codei     = ws.Code_base;
			    int codeptri  = ws.Codeptr_base;
			    int cconsti   = ws.Cconst_base;
				
				int[] wi; long[] wi8; double[] wf;
				wi = ws.I32;   wi8 = ws.I64; wf = ws.F64;
				
				int    nnz_em=0;
				int    nj_em=0;
				int dimperm=0;
				long new_prod = 1;
				// Dense operand: every subscript of M names an operand element directly, so all of
				// M is used.
				if ( ! hassp )
				{
					dimperm=Msp.Length;
					for (int imap=0, N=Msp.Length; imap < N; ++imap)
					{
						nnz_em      += wi[ptri+Msp[imap]+1]-wi[ptri+Msp[imap]];
					}
					if (xncodeatom > 0)
					{
						for (int imap=0, N=Msp.Length; imap < N; ++imap)
						{
							nj_em       += wi[codeptri+wi[ptri+Msp[imap]+1]]-wi[codeptri+wi[ptri+Msp[imap]]]
								+2*(wi[ptri+Msp[imap]+1]-wi[ptri+Msp[imap]]);
						}
					}
					
				}
				else
				{
					int imap = 0;
					int endj = Msp.Length;
					int j=0;
					
					// Loop over both Expr and M in parallel.
					while ( j < endj && imap < xnelem)
					{
						if ( Msp[j] < wi8[spi+imap] )
						{
							++j;
						}
						else if ( Msp[j] > wi8[spi+imap] )
						{
							++imap;
						}
						else
						{
							// Indices match
							nnz_em      += wi[ptri+imap+1]-wi[ptri+imap];
							if (xncodeatom > 0)
							{
								nj_em       += wi[codeptri+wi[ptri+imap+1]]-wi[codeptri+wi[ptri+imap]]
									+2*(wi[ptri+imap+1]-wi[ptri+imap]);
							}							
							++j; ++imap;
							++dimperm;
						}
					}
					
				}
				for (int i = 0; i < xnd; ++i)
				{
					new_prod *= wi[shapei+i];
				}
				
				// Output is sparse unless every position of the shape survives.
				bool new_sp_flag = (dimperm < new_prod);
				rs.Alloc_expr(xnd, dimperm, nnz_em, new_sp_flag, nj_em);

				int ptro      = rs.Ptr_base;
				int shapeo    = rs.Shape_base;
				int nidxso   = rs.Nidxs_base;
				int spo       = new_sp_flag ? rs.Sp_base : rs.Alloci64(dimperm);
				int cofo      = rs.Cof_base;
				int codeo     = rs.Code_base;
				int codeptro  = rs.Codeptr_base;
				int cconsto   = rs.Cconst_base;
				
				long[] wi8o; double[] wfo;
				int[] rio;
				wi8o = rs.I64; wfo = rs.F64;
				rio = rs.I32;

				int p=0, ii=0;
				int iip1=0;
				rio[ptro + 0] = 0;
				// Keyed to nj_em where the writes below test xncodeatom; codeptr[0] is set only
				// when some code is produced.
				if (nj_em > 0) 
				{
					rio[codeptro + 0] = 0;
				}
				// Move shape information.
				for (int i=0;i<xnd;++i)
				{
					rio[shapeo+i] = wi[shapei+i];
				}
				if (!hassp)
				{
					for (int imap = 0, N = Msp.Length; imap < N; ++imap)
					{
						int kb = wi[ptri + Msp[imap]];
						int ke = wi[ptri + Msp[imap] + 1];
						// Run a single term through
						for (int k = kb; k < ke; ++k)
						{
							wi8o[nidxso + p] = wi8[nidxsi+k];
							wfo[cofo + p] = wf[cofi+k] * Mcof[imap];
							if (xncodeatom > 0)
							{
								for (int ki = wi[codeptri + k], Ki = wi[codeptri+k+1]; ki < Ki; ++ki)
								{
									rio[codeo + ii] = wi[codei+ki];
									wfo[cconsto + ii] = wf[cconsti+ki];
									++ii;
								}
								rio[codeo + ii] = CodeConst;
								wfo[cconsto + ii] = Mcof[imap];
								++ii;
								rio[codeo + ii] = CodeMul;
								++ii;
								rio[codeptro + 1 + p] = ii;
							}
							
							++p;
						}
						//Move the subscript from M
						rio[ptro + imap + 1] = p;
						wi8o[spo + imap] = Msp[imap];
					}
				}
				else
				{
					int imap = 0;
					int endj = Msp.Length;
					int j=0;
					
					// Loop over both Expr and M in parallel.
					while ( j < endj && imap < xnelem)
					{
						if ( Msp[j] < wi8[spi+imap] )
						{
							++j;
						}
						else if ( Msp[j] > wi8[spi+imap] )
						{
							++imap;
						}
						else
						{
							int kb = wi[ptri + imap];
							int ke = wi[ptri + imap + 1];

							// Sparsity of M and expression matched up
							for (int k = kb; k < ke; ++k)
							{
								wi8o[nidxso + p] = wi8[nidxsi+k];
								wfo[cofo + p] = wf[cofi+k]*Mcof[j];
							
								if (xncodeatom > 0)
								{
									for (int ki = wi[codeptri + k], Ki = wi[codeptri+k+1]; ki < Ki; ++ki)
									{
										rio[codeo + ii] = wi[codei+ki];
										wfo[cconsto + ii] = wf[cconsti+ki];
										++ii;
									}
									rio[codeo + ii] = CodeConst;
									wfo[cconsto + ii] = Mcof[j];
									++ii;
									rio[codeo + ii] = CodeMul;
									++ii;
									rio[codeptro + 1 + p] = ii;
								}
								
								++p;
							}
							//Move the subscript from M
							rio[ptro + iip1 + 1] = p;
							wi8o[spo + iip1] = Msp[j];
							++iip1;
							++j; ++imap;
						}
					}
					
				}
				// Releases the temporary sp block taken when the output is dense.
				if (! new_sp_flag)
					rs.Popi64(dimperm);
			}
			return;
		}		

		public override string ToString()
		{
			return new StringBuffer()
				.A("ExprMulElement(M,").A(Expr.ToString()).A(")")
				.ToString();
		}
	}

	/// <summary>
	/// Multiplication expression.
	/// 
	/// This expression class implements the expression:
	/// C * X where X is an array of arbitrary shape.
	/// </summary>
	public sealed class ExprMulScalarConst : BaseExpression
	{
		private const int CodeConst = 2;
		private const int CodeMul = 5;

		private Expression Expr;
		private double C;
		
		
		/// <summary>
		/// The constructor creates an expression
		/// that represents C * X where X is an
		/// n-dimensional array.
		/// </summary>
		///
		///<param name="c">The scalar C.</param>
		///<param name="expr">The operand X.</param>
		public ExprMulScalarConst(double c, Expression expr) : base(expr.GetModel(), expr.GetShape())
		{
			C = c;
			Expr = expr;
		}
		
		/// <summary>
		/// Scaling does not change the layout: ptr, subscripts, sparsity and shape are copied, and
		/// only coefficients and code change.
		/// </summary>
		public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
		{
			// Fetch child expression data and store on W stack:
			Expr.Recursive_eval(ws, rs, xs, cache_eval); ws.Pop_expr();

			int[] wi = ws.I32;   long[] wi8 = ws.I64; double[] wf = ws.F64;
			
			// Setup some pointers
			{
				int xnd       = ws.Nd;
				int xnelem    = ws.Nelem;
				int xnnz      = ws.Nnz;
				bool hassp    = ws.Hassp;
				int xncodeatom= ws.Ncodeatom;
				int ptr       = ws.Ptr_base;
				int code      = ws.Code_base;
				int cconst    = ws.Cconst_base;
				int codeptr   = ws.Codeptr_base;
				
				int shape     = ws.Shape_base;
				int sp        = ws.Sp_base;
				int nidxs    = ws.Nidxs_base;
				int cof       = ws.Cof_base;
				
				// Move shape data and prepare input arrays for writing result.
				int nzterm = (xncodeatom == 0) ? 0 : (xncodeatom+2*xnnz);
				rs.Alloc_expr(xnd, xnelem, xnnz, hassp, nzterm);
				
				// This is the index structure
				long[] ri8o = rs.I64;
				// This is the value structure
				double[] rfo = rs.F64;
				// This is the sp/ptr/shape structure
				int[] rio = rs.I32;
				int ptro = rs.Ptr_base;
				int nidxso = rs.Nidxs_base;
				int cofo   = rs.Cof_base;
				int codeo  = rs.Code_base;
				int codeptro = rs.Codeptr_base;
				int cconsto = rs.Cconst_base;
				int shapeo = rs.Shape_base;
				int spo = rs.Sp_base;

				// Move rows subscripts for Ptr
				for (int i=0; i<xnelem+1; ++i)
				{
					// Copies xnelem+1 entries, the final one being the end of the last element.
					rio[ptro+i] = wi[ptr+i];
				}
				// Handle non-zeros
				for (int imap=0; imap < xnnz; ++imap)
				{
					ri8o[nidxso+imap] = wi8[nidxs+imap];
					rfo[cofo + imap] = wf[cof + imap]*C;
				}
			
				// handle sparse
				if (hassp)
				{
					for (int i = 0; i < xnelem; ++i )
						ri8o[spo+i] = wi8[sp+i];
				}
				// move shape
				for (int i=0; i<xnd; ++i)
				{
					rio[shapeo+i] = wi[shape+i];
				}
				// generate program
				if (xncodeatom > 0)
				{
					// add 2 for each nonzero since scalar applied after the nnzs
					rio[codeptro] = 0;
					int c = 0;
					for (int imap = 0; imap < xnnz; ++imap)
					{

						for (int i=wi[codeptr+imap];i<wi[codeptr+imap+1]; ++i)
						{
							rio[codeo + c] = wi[code+i];
							rfo[cconsto + c] = wf[cconst+i];
							++c;
						}
						rio[codeo + c] = CodeConst;
						rfo[cconsto + c] = C;
						++c;
						rio[codeo + c] = CodeMul;
						++c;
						rio[codeptro + imap + 1] = c;
					}
				
				}
			}
			return;
		}
		

		public override string ToString()
		{
			return new StringBuffer()
				.A("ExprMulScalarConst()")
				.ToString();
		}
	}
}
