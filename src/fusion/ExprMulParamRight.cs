/*
 * Builds the product E·P of a two-dimensional expression E (m×n) and a two-dimensional parameter P
 * (n×k) on the right, giving an m×k expression. Eval evaluates E onto ws, pops it and reads its
 * buffers directly, while P's parameter indexes, positions and a column-sorted permutation of its
 * nonzeros are kept on xs. A counting pass, chosen by the sparsity of E and P, sizes the elements,
 * terms and code atoms for Alloc_expr, and a fill pass, split only by E's sparsity, writes them.
 * Each term copies a variable index and coefficient of E and carries the paired parameter entry as
 * an INDEX atom, with the fixed coefficient left at 0.0.
 */
namespace evnerel.fusion
{ /** <summary> Expression multiplying from right with a Parameter. </summary> */
    public sealed class ExprMulParamRight : BaseExpression
    {
        /// <summary>
        /// Left-hand operand; the constructor requires it to be two-dimensional with as many
        /// columns as P has rows.
        /// </summary>
        private Expression E;
        /// <summary>
        /// Right-hand operand; supplies the result's column count and its nonzero positions and
        /// parameter indexes.
        /// </summary>
        private Parameter P;
        /// <summary> Constructor </summary>
        public ExprMulParamRight(Expression e, Parameter p)
      : base(p.GetModel(), new int[]{e.GetDim(0),p.GetDim(1)}) {
            this.P = p; this.E = e;
            // Both operands must be matrices with matching inner dimension; e.g. E 2×3 times P 3×4
            // passes and yields a 2×4 expression.
            if (p.GetND()!=2 || e.GetND()!= 2){
              throw new DimensionError("Invalid operand dimensions for multiplication");
            }
            if (p.GetDim(0)!=e.GetDim(1)){
              throw new DimensionError("Mismatching operand dimensions");
            }
          }

        /// <summary> Eval method for ExprMulParamRight.</summary>
        public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
          {
              // E is evaluated onto ws and popped, exposing the header values and arrays read
              // below.
              E.Recursive_eval(ws,rs,xs,cache_eval);
              ws.Pop_expr();
              int[]     wsi    = ws.I32;
              long[]    wsl    = ws.I64;
              double[]  wsd    = ws.F64;
              int    wnd    = ws.Nd;
              int    wnelem = ws.Nelem;
              int    wnnz   = ws.Nnz;
              bool   wsp    = ws.Hassp;
              int    wptr   = ws.Ptr_base;
              int    wnca   = ws.Ncodeatom;
              int    wshp   = ws.Shape_base;
              int    wnzi   = ws.Sp_base;
              int    widxs  = ws.Nidxs_base;
              int    wf     = ws.Cof_base;
              int    wg     = ws.Cconst_base;
              int    wptrb  = ws.Codeptr_base;
              int    wcodei = ws.Code_base;

              // E's column count must equal P's row count.
              if (wnd != 2 || P.GetDim(0) != wsi[wshp+1]){
                  throw new DimensionError("Mismatching operand dimensions");
              }

              int wshape0 = wsi[wshp];   int wshape1 = wsi[wshp+1];
              int pdim0 = P.GetDim(0); int pdim1 = P.GetDim(1);
              int parnnz = P.GetNumNonzero();
              // Parameter indexes per P nonzero ordinal; perm below maps sorted positions back to
              // these ordinals.
              int sparidxs = xs.Alloci32(P.GetNumNonzero());
              int[] xsi = xs.I32;
              P.GetAllIndexes(xsi,sparidxs);

              // Sort the parameter nonzeros with respect to their column
              int perm   = xs.Alloci32(parnnz);
              int spnzi  = xs.Alloci64(parnnz);
              P.GetSp(xs.I64,spnzi);
              // colptr has pdim1+1 slots for a counting sort of P's nonzeros by column.
              int colptr = xs.Alloci32(pdim1+1);
              xsi = xs.I32;
              long[] xsl = xs.I64;
              for (int i = 0; i < pdim1+1; ++i){
                  xsi[colptr+i] = 0;
              }
              for (int i = 0; i < parnnz; ++i){
                  ++xsi[colptr + xsl[spnzi+i] % pdim1 + 1];      // Count the appearance of each column.
              }
              for (int i = 0; i < pdim1; ++i){
                  xsi[colptr+i+1] += xsi[colptr+i];              // Calculate the pointers.
              }
              // Scatter: perm lists P's nonzero ordinals grouped by ascending column, keeping the
              // original order inside each column. E.g. positions [1, 2] in a 2×2 give counts
              // [0,1,1], starts [0,1,2] and perm [1, 0].
              for (int i = 0; i < parnnz; ++i){
                  xsi[perm + xsi[colptr + xsl[spnzi+i] % pdim1]] = i;
                  ++xsi[colptr + xsl[spnzi+i] % pdim1];
              }

              int pptr   = 0;
              int pnelem = 0;
              int pnnz   = 0;
              if (!P.IsSparse() && !wsp)
                  { // Dense case
                      // Dense both: each of E's nonzeros appears once per column of P; e.g. wnnz
                      // 5, wnca 6, k 2 gives 10 terms and (6 + 20)*2 = 52 code atoms.
                      pnnz   = wnnz * pdim1;
                      pnelem = wshape0 * pdim1;
                      pptr   = wnca > 0 ? (wnca + 4 * wnnz) * pdim1 : 3 * wnnz * pdim1;
                  }
              else if (!wsp)
                  {
                      // Sparse P, dense E: each P column run yields one element per E row a,
                      // holding E's nonzeros of element (a, row of each P entry in the run).
                      int S_nzi = 0; // Going over nnz of S
                      while (S_nzi < parnnz)
                          {
                              for (long col = xsl[spnzi+xsi[perm+S_nzi]] % pdim1; S_nzi < parnnz && xsl[spnzi+xsi[perm+S_nzi]] % pdim1 == col; ++S_nzi)
                                  {
                                      long row = xsl[spnzi+xsi[perm+S_nzi]] / pdim1;
                                      for (int i = 0; i < wshape0; ++i){
                                          // E is dense, so element (i, row) is at ordinal
                                          // i*wshape1+row.
                                          long idxZ = i * wshape1 + row;
                                          int nza = wsi[wptr+idxZ+1] - wsi[wptr+idxZ];
                                          pnnz += nza;
                                          pptr += wnca > 0 ? wsi[wptrb+wsi[wptr+idxZ+1]] - wsi[wptrb+wsi[wptr+idxZ]] + 4 * nza : 3 * nza;
                                      }
                                  }
                              // Adds all m rows for this nonempty P column; an empty P column adds
                              // nothing.
                              pnelem += wshape0;
                          }
                  }
              else
                  { // Sparse case
                      // Sparse E: for each row run of E and each column run of P, a merge pairs E
                      // elements (row, c) with P entries (c, col).
                      int wel = 0;
                      while (wel < wnelem)
                          {
                              long row = wsl[wnzi+wel] / wshape1;
                              int rowbeg = wel;
                              // Run detection needs E's sparsity grouped by row in increasing
                              // order.
                              for (long rowend = (row+1) * wshape1; wel < wnelem && wsl[wnzi+wel] < rowend; ++wel)
                                  {}
                              int S_nzi = 0;
                              while (S_nzi < parnnz)
                                  {
                                      long col = xsl[spnzi+xsi[perm+S_nzi]] % pdim1;
                                      int Sbeg = S_nzi;
                                      for (; S_nzi < parnnz && col == xsl[spnzi+xsi[perm+S_nzi]] % pdim1; ++S_nzi)
                                          {}
                                      int nmatch = 0;
                                      int pj = Sbeg;
                                      int ej = rowbeg;
                                      while (ej < wel && pj < S_nzi)
                                          {
                                              long ecol = wsl[wnzi+ej] % wshape1;
                                              long prow = xsl[spnzi+xsi[perm+pj]] / pdim1;
                                              // Advance the side with the smaller shared index;
                                              // equal values pair one E element with one P entry.
                                              if (ecol < prow) { ++ej; }
                                              else if (ecol > prow) { ++pj; }
                                              else {
                                                  int nza = wsi[wptr+ej+1] - wsi[wptr+ej];
                                                  pnnz += nza;
                                                  pptr += wnca > 0 ? wsi[wptrb+wsi[wptr+ej+1]] - wsi[wptrb+wsi[wptr+ej]] + 4 * nza : 3 * nza;
                                                  ++ej;
                                                  ++pj;
                                                  ++nmatch;
                                              }
                                          }
                                      // Only (row, column) pairs with a match become elements.
                                      if (nmatch > 0) { ++pnelem; }
                                  }
                          }
                  }

              //NECESSARY INFORMATION OBTAINED, BEGINNING THE EXPRESSION ALLOCATION
              int psize = 2;
              // Sparse when fewer than all m×k pairs produced elements.
              bool psp = (pnelem < pdim1 * wshape0);
              rs.Alloc_expr(psize,pnelem,pnnz,psp,pptr);
              int prptr    = rs.Ptr_base;
              int pidxs    = rs.Nidxs_base;
              // A dense result still gets its sparsity written, into a temporary int64 block on rs
              // that is popped after the fill.
              int rsp      = psp ? rs.Sp_base : rs.Alloci64(pnelem);
              int pfcof    = rs.Cof_base;
              bool prhasp  = rs.Hassp;
              int preshape = rs.Shape_base;
              int pcodeptr = rs.Codeptr_base;
              int pcodei   = rs.Code_base;
              int pcodec   = rs.Cconst_base;
              long[] rsl   = rs.I64; double[] rsd = rs.F64; int[] rsi = rs.I32;

              rsi[prptr] = 0;
              if (pptr > 0) { rsi[pcodeptr] = 0; }
              rsi[preshape]   = wshape0;
              rsi[preshape+1] = pdim1;
              int pcode = 0;  // code ordinal
              int pelem = 0;  // element ordinal
              int pidx  = 0;  // idxs ordinal

              // Dense E: rows a of E outer and P column runs inner, so elements come out
              // row-major.
              if (!wsp)
                  {
                      for (int a = 0; a < wshape0; ++a){
                          int S_nzi = 0;
                          while (S_nzi < parnnz)
                              {
                                  int Sbeg = S_nzi;
                                  long col = xsl[spnzi+xsi[perm+S_nzi]] % pdim1;
                                  for (; S_nzi < parnnz && col == xsl[spnzi+xsi[perm+S_nzi]] % pdim1; ++S_nzi)
                                      {}
                                  for (int j = Sbeg; j < S_nzi; ++j){
                                      long row = xsl[spnzi+xsi[perm+j]] / pdim1;
                                      long idxZ = a * wshape1 + row;
                                      // perm maps the sorted position back to P's original
                                      // ordinal, which indexes the parameter indexes.
                                      int paridx = xsi[sparidxs+xsi[perm+j]];
                                      for (int k3 = wsi[wptr+idxZ], k3end = wsi[wptr+idxZ+1]; k3 < k3end; ++k3){
                                          rsl[pidxs+pidx] = wsl[widxs+k3];
                                          // The fixed coefficient stays 0.0; the term's code
                                          // carries E's coefficient as DATA, E's own code closed
                                          // by GROUP_END, then the parameter INDEX.
                                          rsd[pfcof+pidx] = 0.0;
                                          rsi[pcodei+pcode] = (int)OpCode.DATA;
                                          rsd[pcodec+pcode] = wsd[wf+k3];
                                          ++pcode;
                                          if (wnca > 0){                                               // Add the A-code
                                              for (int kk = wsi[wptrb+k3], kkk = wsi[wptrb+k3+1]; kk < kkk; ++kk){
                                                  rsi[pcodei+pcode] = wsi[wcodei+kk];
                                                  rsd[pcodec+pcode] = wsd[wg+kk];
                                                  ++pcode;
                                              }
                                              rsi[pcodei+pcode] = (int)OpCode.GROUP_END;                 // Enclose the A-code
                                              ++pcode;
                                          }
                                          rsi[pcodei+pcode] = (int)OpCode.INDEX;
                                          rsd[pcodec+pcode] = paridx;
                                          ++pcode;
                                          rsi[pcodei+pcode] = (int)OpCode.TERM_END;
                                          ++pcode;
                                          // Code pointer entry pidx+1 marks the end of term pidx.
                                          rsi[pcodeptr+pidx+1] = pcode;
                                          ++pidx;
                                      }
                                  }
                                  rsi[prptr+pelem+1] = pidx;
                                  // Linear index of (a, col) in the m×k row-major layout; e.g. a
                                  // 1, col 3, k 4 gives 7.
                                  rsl[rsp+pelem] = a * pdim1 + col;
                                  ++pelem;
                              }
                      }
                  }
              else
                  {
                      // Fill pass for sparse E: repeats the counting merge in the same order, so
                      // positions match the counts.
                      int wel = 0;
                      while (wel < wnelem)
                          {
                              long row = wsl[wnzi+wel] / wshape1;
                              int rowbeg = wel;
                              for (long rowend = (row+1) * wshape1; wel < wnelem && wsl[wnzi+wel] < rowend; ++wel)
                                  {}
                              int S_nzi = 0;
                              while (S_nzi < parnnz)
                                  {
                                      long col = xsl[spnzi+xsi[perm+S_nzi]] % pdim1;
                                      int Sbeg = S_nzi;
                                      for (; S_nzi < parnnz && col == xsl[spnzi+xsi[perm+S_nzi]] % pdim1; ++S_nzi)
                                          {}
                                      int nmatch = 0;
                                      int pj = Sbeg;
                                      int ej = rowbeg;
                                      while (ej < wel && pj < S_nzi)
                                          {
                                              long ecol = wsl[wnzi+ej] % wshape1;
                                              long prow = xsl[spnzi+xsi[perm+pj]] / pdim1;
                                              if (ecol < prow) { ++ej; }
                                              else if (ecol > prow) { ++pj; }
                                              else {
                                                  int paridx = xsi[sparidxs+xsi[perm+pj]];
                                                  for (int k3 = wsi[wptr+ej], k3end = wsi[wptr+ej+1]; k3 < k3end; ++k3){
                                                      rsl[pidxs+pidx] = wsl[widxs+k3];
                                                      rsd[pfcof+pidx] = 0.0;
                                                      rsi[pcodei+pcode] = (int)OpCode.DATA;
                                                      rsd[pcodec+pcode] = wsd[wf+k3];
                                                      ++pcode;
                                                      if (wnca > 0){                                   // Add the A-code
                                                          for (int kk = wsi[wptrb+k3], kkk = wsi[wptrb+k3+1]; kk < kkk; ++kk){
                                                              rsi[pcodei+pcode] = wsi[wcodei+kk];
                                                              rsd[pcodec+pcode] = wsd[wg+kk];
                                                              ++pcode;
                                                          }
                                                          rsi[pcodei+pcode] = (int)OpCode.GROUP_END;     // Enclose the A-code
                                                          ++pcode;
                                                      }
                                                      rsi[pcodei+pcode] = (int)OpCode.INDEX;
                                                      rsd[pcodec+pcode] = paridx;
                                                      ++pcode;
                                                      rsi[pcodei+pcode] = (int)OpCode.TERM_END;
                                                      ++pcode;
                                                      rsi[pcodeptr+pidx+1] = pcode;
                                                      ++pidx;
                                                  }
                                                  ++ej;
                                                  ++pj;
                                                  ++nmatch;
                                              }
                                          }
                                      if (nmatch > 0){
                                          rsi[prptr+pelem+1] = pidx;
                                          // Linear index of (row, col) in the m×k layout; column
                                          // runs ascend inside each E row, keeping row-major
                                          // order.
                                          rsl[rsp+pelem] = row * pdim1 + col;
                                          ++pelem;
                                      }
                                  }
                          }
                  }

              // Drops the temporary sparsity block of a dense result before the length checks.
              if (!prhasp)
                  { rs.Popi64(pnelem); }

              // The fill must reproduce the counted element, term and code lengths exactly.
              if (pelem != pnelem) { throw new UnexpectedError("broken elmi"); }
              if (pidx != pnnz) { throw new UnexpectedError("broken nzi"); }
              if (pcode != pptr) { throw new UnexpectedError("broken codei"); }

              // Frees all scratch on xs.
              xs.Clear();
          }

        /// <summary>.</summary>
        public override string ToString(){
          // Renders as ExprMulParamRight(E,P).
          return new evnerel.fusion.Utils.StringBuffer().A("ExprMulParamRight(").A(E.ToString()).A(",").A(((Expression)P).ToString()).A(")").ToString();
        }
    }
}
