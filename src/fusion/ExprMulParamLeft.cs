/*
 * Builds the product P·E of a two-dimensional parameter P (m×n) on the left and a two-dimensional
 * expression E (n×k), giving an m×k expression. Eval has E evaluate itself onto ws, pops it, and
 * reads its element pointers, variable indexes, coefficients and per-term code straight from ws's
 * arrays, while xs holds scratch copies of P's parameter indexes and sparsity. One of three
 * branches then runs, chosen by whether E and P are sparse. The two sparse branches make a
 * counting pass to size the result for Alloc_expr, then a fill pass over the same loops. Each
 * result term copies a variable index and coefficient of E and carries the paired parameter entry
 * as an INDEX atom in its code, with the fixed coefficient left at 0.0.
 */
namespace evnerel.fusion
{ /** <summary> Expression multiplying from left with a Parameter. </summary> */
    public sealed class ExprMulParamLeft : BaseExpression
    {
        /// <summary>
        /// Right-hand operand; the constructor requires it to be two-dimensional with as many rows
        /// as P has columns.
        /// </summary>
        private Expression E;
        /// <summary>
        /// Left-hand operand; supplies the result's row count and, through GetAllIndexes and GetSp,
        /// the per-nonzero parameter indexes and positions used in Eval.
        /// </summary>
        private Parameter P;
        /// <summary> Constructor </summary>
        public ExprMulParamLeft(Parameter p, Expression e)
      : base(p.GetModel(), new int[]{p.GetDim(0),e.GetDim(1)}) {
            this.P = p; this.E = e;
            // Both operands must be matrices with matching inner dimension; e.g. P 2×3 times E 3×4
            // passes both checks and yields a 2×4 expression.
            if (p.GetND()!=2 || e.GetND()!= 2){
              throw new DimensionError("Invalid operand dimensions for multiplication");
            }
            if (p.GetDim(1)!=e.GetDim(0)){
              throw new DimensionError("Mismatching operand dimensions");
            }
          }

        /// <summary> Eval method for ExprMulParamLeft.</summary>
        public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
          {   // Evaluate the expression

              // E is evaluated onto ws, with rs and xs as its work stacks, and Pop_expr then
              // exposes the header values (Nd, Nelem, Nnz, Hassp, bases) read below.
              E.Recursive_eval(ws,rs,xs,cache_eval);
              ws.Pop_expr();
              int[]     wsi    = ws.I32;
              long[]    wsl    = ws.I64;
              double[]  wsd    = ws.F64;

              int    wnd    = ws.Nd;
              int    wnelem = ws.Nelem;
              int    wnnz   = ws.Nnz;
              bool   wsp    = ws.Hassp;
              int    wnca   = ws.Ncodeatom;
              int    wptr   = ws.Ptr_base;
              int    wcodei = ws.Code_base;
              int    wg     = ws.Cconst_base;
              int    wptrb  = ws.Codeptr_base;
              int    wshp   = ws.Shape_base;
              int    wnzi   = ws.Sp_base;
              int    widxs  = ws.Nidxs_base;
              int    wf     = ws.Cof_base;
              int    wh     = ws.Cconst_base;

              // The evaluated shape is checked again: E's row count must equal P's column count.
              if (wnd != 2 || wsi[wshp] != P.GetDim(1)){// Dimensions are good?
                  throw new DimensionError("Mismatching operand dimensions");
              }
              int pshap0 = P.GetDim(0);
              int pshap1 = P.GetDim(1);
              int wshape0 = wsi[wshp];
              int wshape1 = wsi[wshp+1];
              int parnnz  = P.GetNumNonzero();
              // Parameter indexes for P's nonzeros, one per nonzero ordinal, copied into xs; every
              // branch reads them as the INDEX value of a term.
              int sparidxs = xs.Alloci32(P.GetNumNonzero());
              int[] xsi = xs.I32;
              P.GetAllIndexes(xsi,sparidxs);
              // Dense branch: every (row of P, column of E) pair is an element, and each nonzero
              // of E element (h, j) is repeated once per row i of P.
              if (!wsp && !P.IsSparse()){//Dense case

                      int psize=2;
                      int pnelem = wshape1 * pshap0;
                      // Each of E's wnnz nonzeros is emitted once for each of P's m rows; e.g.
                      // wnnz 5 and m 2 gives 10 terms.
                      int pnnz = wnnz * P.GetDim(0);
                      // Code length: a term without E code takes DATA, INDEX and TERM_END (3
                      // atoms); with code it also takes GROUP_END plus its copied atoms, and E's
                      // wnca atoms are copied once per row of P. E.g. wnnz 5, wnca 6, m 2 gives
                      // 2*6 + 4*10 = 52.
                      int pptr = wnca > 0 ? P.GetDim(0) * wnca + 4 * pnnz  : 3 * pnnz;
                      bool psp = false;
                      rs.Alloc_expr(psize,pnelem,pnnz,psp,pptr);

                      long[] rsl    = rs.I64; double[] rsd = rs.F64; int[] rsi = rs.I32;
                      int prptr     = rs.Ptr_base;
                      int pidxs     = rs.Nidxs_base;
                      int pfcof     = rs.Cof_base;
                      int pcodei    = rs.Code_base;
                      int pcodeptr  = rs.Codeptr_base;
                      int pcodec    = rs.Cconst_base;
                      bool prhasp   = rs.Hassp;
                      int preshape  = rs.Shape_base;

                      // Result shape is (rows of P, columns of E); slot 0 of the element and code
                      // pointer arrays starts at 0 so entry e+1 can mark the end of element or
                      // term e.
                      rsi[preshape]     =   pshap0;
                      rsi[preshape+1]   =   wshape1;
                      rsi[prptr]        =   0;
                      rsi[pcodeptr]     =   0;

                      int pidx=0; //idxs ordinal
                      int pelem=0; // element ordinal
                      int pcode=0; // code ordinal
                      // Elements are produced row-major: i over P's rows, j over E's columns, with
                      // h running along the shared dimension.
                      for (int i = 0; i < pshap0; i++){
                          for (int j = 0; j < E.GetDim(1); j++){
                              for (int h = 0; h < P.GetDim(1); h++){ // For each element
                                   // E is dense, so element (h, j) sits at ordinal h*wshape1+j and
                                   // its nonzeros span ptr[that] to ptr[that+1].
                                   for (int hh = wsi[wptr+h*wshape1+j], hhh = wsi[wptr+h*wshape1+j+1]; hh < hhh; hh++){ // For each nonzero in column
                                      //P Part
                                      rsl[pidxs+pidx] = wsl[widxs+hh];

                                      // The fixed coefficient is 0.0; the term's value is carried
                                      // by its code, which starts with a DATA atom holding E's
                                      // coefficient.
                                      rsd[pfcof+pidx]    =  0.0;
                                      rsi[pcodei+pcode]  =  (int)OpCode.DATA;
                                      rsd[pcodec+pcode]  =  wsd[wf+hh];
                                      ++pcode;

                                      // E's own code for this term is copied and closed with
                                      // GROUP_END, which is why each coded term costs 4 atoms plus
                                      // its copied ones in pptr.
                                      if (wnca > 0) { // Add A-code
                                          for (int iii = wsi[wptrb+hh], iiii=wsi[wptrb+hh+1]; iii < iiii; iii++){
                                              rsi[pcodei+pcode] =  wsi[wcodei+iii];
                                              rsd[pcodec+pcode] =  wsd[wg+iii];
                                              ++pcode;
                                          }
                                          rsi[pcodei+pcode] =  (int)OpCode.GROUP_END; // Enclose A-code
                                          ++pcode;
                                      }
                                      //Extrn|Own pattern
                                      rsi[pcodei+pcode]   =  (int)OpCode.INDEX;
                                      // P is dense, so the nonzero ordinal of entry (i, h) is its
                                      // row-major position i*pshap1+h.
                                      rsd[pcodec+pcode]   =  xsi[sparidxs+i*pshap1+h];
                                      ++pcode;
                                      rsi[pcodei+pcode]   =  (int)OpCode.TERM_END;
                                      ++pcode;
                                      // Code pointer entry pidx+1 marks where term pidx's code
                                      // ends.
                                      rsi[pcodeptr+pidx+1]=  pcode;
                                      ++pidx;
                                  }
                              }
                              // Element pelem ends at the current term count; an element whose E
                              // column is empty still gets an entry, with equal start and end.
                              rsi[prptr+pelem+1] = pidx;
                              ++pelem;
                          }
                      }
                      // The fill must produce exactly the lengths given to Alloc_expr.
                      if (pcode != pptr) { throw new UnexpectedError("Internal! Incorrect a-code length"); }
                      if (pidx != pnnz) { throw new UnexpectedError("Internal! Incorrect nnz length"); }
                      if (pelem != pnelem) { throw new UnexpectedError("Internal! Incorrect nelem length"); }
                      // Element pointers must be non-decreasing.
                      for (int a = 0, aa = pnelem; a < aa; ++a)
                          {
                              if (rsi[prptr+a] > rsi[prptr+a+1] ){
                                  throw new UnexpectedError("Internal! Incorrect ptr indexes");}
                          }

              }
              else if (!wsp){

                  // Sparse P with dense E: P's nonzero positions are loaded as linear indexes
                  // row*pshap1+col and grouped below by row.
                  int allS_nnz = parnnz;
                  int S_nzi_tmp = xs.Alloci64(allS_nnz);
                  long[] xsl = xs.I64;
                  P.GetSp(xsl,S_nzi_tmp);

                  int pelem=0, pnnz=0, pptr=0;

                  int S_nzi=0; // Going over nzi of S

                  // Counting pass: for each run of P nonzeros sharing a row idx0, every column i
                  // of E gives one result element, whose terms are E's nonzeros in element (column
                  // of the P nonzero, i).
                  while (S_nzi < parnnz)
                      {
                          int idx0 = (int)(xsl[S_nzi_tmp + S_nzi] / pshap1);
                          int Sbeg = S_nzi;
                          // Advances S_nzi past all nonzeros in the same row, leaving the run
                          // [Sbeg, Send); this needs GetSp's positions grouped by row in
                          // increasing order.
                          for (++S_nzi; S_nzi < parnnz && xsl[S_nzi_tmp+S_nzi]<(idx0+1)*pshap1; ++S_nzi)
                              {}
                          int Send = S_nzi;
                          for (int i = 0, ii = wshape1; i < ii; ++i){
                              for (int j = Sbeg, jj = Send; j < jj; ++j){
                                  int idxZ=  (int)(xsl[S_nzi_tmp+j] % pshap1) * wshape1 + i;
                                  int nza = wsi[wptr+idxZ+1] - wsi[wptr+idxZ];
                                  pnnz += nza;
                                  // Code atoms for a whole element: codeptr is indexed by nonzero,
                                  // so its difference across the element's nonzero range counts
                                  // all its atoms. E.g. 2 nonzeros with 3 atoms in total give 3 +
                                  // 4*2 = 11.
                                  pptr += wnca>0 ? wsi[wptrb+wsi[wptr+idxZ+1]]-wsi[wptrb+wsi[wptr+idxZ]]+ 4 * nza:nza*3;
                              }
                              ++pelem;
                          }
                      }
                  //NECESSARY INFORMATION OBTAINED, BEGINNING THE EXPRESION ALLOCATION
                  bool psp  = (pelem<pshap0 * wshape1);
                  int psize = 2;

                  rs.Alloc_expr(psize,pelem,pnnz,psp,pptr);

                      int prptr     = rs.Ptr_base;
                      int pidxs     = rs.Nidxs_base;
                      // When the result is dense, the sparsity is still written, but into a
                      // temporary int64 block on rs that is popped after the fill.
                      int rsp       = psp ? rs.Sp_base : rs.Alloci64(pelem);
                      int pfcof     = rs.Cof_base;
                      bool prhasp   = rs.Hassp;
                      int preshape  = rs.Shape_base;
                      int pcodeptr  = rs.Codeptr_base;
                      int pcodei    = rs.Code_base;
                      int pcodec    = rs.Cconst_base;
                      long[] rsl    = rs.I64;
                      double[] rsd  = rs.F64;
                      int[] rsi     = rs.I32;
                      rsi[preshape]=pshap0;
                      rsi[preshape+1]=wshape1;
                      int pidx= 0; //idxs ordinal
                      int pelem2 = 0; // element ordinal
                      int pcode = 0; // code ordinal
                      // Code pointer slot 0 is only written when there is code to point into.
                      if (pptr > 0) {rsi[pcodeptr] = 0; }
                      rsi[prptr] = 0;
                      // All fixed coefficients start at 0.0; values come from each term's code.
                      for (int b = 0; b < pnnz; ++b){
                          rsd[pfcof+b] = 0.0;
                      }

                      // Fill pass: repeats the counting loops in the same order, so terms and
                      // elements land exactly where the counts predicted.
                      S_nzi = 0;
                      while (S_nzi<parnnz)
                          {
                              int idx0 = (int)(xsl[S_nzi_tmp+S_nzi]/pshap1);
                              int Sbeg = S_nzi;
                              for (++S_nzi; S_nzi < parnnz && xsl[S_nzi_tmp+S_nzi]<(idx0+1)*pshap1; ++S_nzi)
                                  {}
                              int Send = S_nzi;

                              for (int i = 0, ii = wshape1; i < ii; ++i){                                   // For nonzeroes of expr every elem of param
                                  for (int j = Sbeg, jj = Send; j < jj; ++j){                    //  the sparsity

                                      //P Part
                                      int idxZ =  (int)(xsl[S_nzi_tmp+j] % pshap1) * wshape1 + i;
                                      for (int k3 = wsi[wptr+idxZ]; k3 < wsi[wptr+idxZ+1]; ++k3){              // Along column of matrix multiplied by hth row
                                          rsl[pidxs+pidx] = wsl[widxs+k3];
                                          rsi[pcodei+pcode] =  (int)OpCode.DATA;
                                          rsd[pcodec+pcode] =  wsd[wf+k3];
                                          ++pcode;
                                          if (wnca > 0) {                                               // Add the A-code
                                              for (int kk = wsi[wptrb+k3]; kk < wsi[wptrb+k3+1]; kk++){
                                                  rsi[pcodei+pcode]= wsi[wcodei+kk];
                                                  rsd[pcodec+pcode]=wsd[wg+kk];
                                                  ++pcode;
                                              }
                                              rsi[pcodei+pcode]=(int)OpCode.GROUP_END;                             // Enclose the A-code
                                              ++pcode;
                                          }
                                          //Extrn|Own pattern
                                          rsi[pcodei+pcode] = (int)OpCode.INDEX;
                                          // j is the P nonzero's ordinal in GetSp order and is
                                          // used directly as the ordinal into GetAllIndexes'
                                          // output.
                                          rsd[pcodec+pcode] = xsi[sparidxs+j];
                                          ++pcode;
                                          rsi[pcodei+pcode] = (int)OpCode.TERM_END;
                                          ++pcode;
                                          rsi[pcodeptr+pidx+1] = pcode;         //Must be set after getting the pattern
                                          ++pidx;
                                      }
                                  }
                                  rsi[prptr+pelem2+1]=pidx;

                                  // Linear result index in the m×k row-major layout; e.g. row 2,
                                  // column 1, k 4 gives 9.
                                  rsl[rsp+pelem2] = (long)idx0 * wshape1 + i;
                                  ++pelem2;
                              }
                          }

                      if (pcode != pptr ) { throw new UnexpectedError("Internal! Incorrect code list"); }
                      if (pidx != pnnz ) { throw new UnexpectedError("Internal! Incorrect nnz length"); }
                      if (pelem2 != pelem) { throw new UnexpectedError("Internal! Incorrect nelem length"); }
                      if (rsi[prptr+pelem] != pnnz) { throw new UnexpectedError("Internal! Incorrect ptr"); }
                      // Drops the temporary sparsity block allocated when the result is dense.
                      if (!prhasp)
                          {
                              rs.Popi64(pelem);
                          }
                      xs.Clear();
              }
              else{
                  // Sparse case
                  int nnnz = wnelem;
                  // Sparse E: idxs will hold a permutation of E's elements sorted by column, found
                  // by a counting sort over Scount.
                  int idxs = xs.Alloci32(nnnz);

                  //Sparsity of S
                  int allS_nnz     =  P.GetNumNonzero();
                  int allS_nnz_loc =  xs.Alloci64(allS_nnz);
                  // Scount has one slot per E column plus one, so counts can be stored shifted by
                  // one and turned into start offsets.
                  int Scount = xs.Alloci32(wsi[wshp+1]+1);
                  xsi = xs.I32;
                  long[] xsl = xs.I64;
                  P.GetSp(xsl,allS_nnz_loc);

                  int ncol = wsi[wshp+1];
                  for (int i = 0; i < wsi[wshp+1] + 1; ++i){
                      xsi[Scount+i]=0;
                  }
                  for (int i = 0; i < wnelem; ++i){
                      ++xsi[Scount + wsl[wnzi+i] % ncol + 1];    // Count the appearance of each column.
                  }
                  for (int i = 0; i < ncol; ++i){                      // Calculate the pointers.
                      xsi[Scount+i+1] += xsi[Scount+i];
                  }
                  // Scatter: each element goes to its column's next free slot and Scount[c] moves
                  // forward, so elements of one column keep their original order. E.g. positions
                  // [1, 2] in a 2×2 give counts [0,1,1], starts [0,1,2] and idxs [1, 0].
                  for (int i = 0; i < wnelem; ++i){
                      xsi[idxs + xsi[Scount + wsl[wnzi+i] % ncol]] = i;
                      ++xsi[Scount + wsl[wnzi+i] % ncol];
                  }
                  //idxs is the permutation to sort the elements with respect to their column.
                  int pelem = 0, pnnz  = 0, pptr  = 0;

                  int pdim1 = P.GetDim(1);
                  int pdim0 = P.GetDim(0);
                  int S_nzi = 0; // Going over nnz of S

                  // Counting pass: for each row run of P and each column run of E in idxs order, a
                  // merge pairs P entries (idx0, c) with E elements (c, ecol), which needs both
                  // runs ordered by c.
                  while (S_nzi < allS_nnz)
                      {
                          int Sbeg = S_nzi;
                          // Skips to the end of the current P row run; idx0 is scoped to this
                          // loop, and the fill pass computes it again.
                          for (long idx0 = xsl[allS_nnz_loc+S_nzi] / pdim1; S_nzi < allS_nnz && xsl[allS_nnz_loc+S_nzi] < (idx0+1)*pdim1; ++S_nzi){}
                          int eidx = 0;
                          while (eidx < wnelem)
                              {
                                  int ebeg = eidx;
                                  long ecol = wsl[wnzi+xsi[idxs+eidx]] % wshape1;
                                  // Advances to the end of the run of E elements sharing column
                                  // ecol.
                                  for (++eidx; eidx < wnelem && wsl[wnzi+xsi[idxs+eidx]] % wshape1 == ecol; ++eidx){}
                                  int ej = ebeg;
                                  int pj = Sbeg;
                                  int nmatch = 0;
                                  while (pj < S_nzi && ej < eidx)
                                      {
                                          int eel = xsi[idxs+ej];
                                          // Compare P's column with E's row and advance whichever
                                          // is smaller; equal values pair one P entry with one E
                                          // element.
                                          if (xsl[allS_nnz_loc+pj] % pdim1 < wsl[wnzi+eel] / wshape1) { ++pj; }
                                          else if (xsl[allS_nnz_loc+pj] % pdim1 > wsl[wnzi+eel] / wshape1) { ++ej; }
                                          else {
                                              int nza = wsi[wptr+eel+1] - wsi[wptr+eel];
                                              pnnz += nza;
                                              pptr += wnca>0 ? wsi[wptrb+wsi[wptr+eel+1]]-wsi[wptrb+wsi[wptr+eel]]+4*nza : 3 * nza;
                                              ++ej;
                                              ++pj;
                                              ++nmatch;
                                          }
                                      }
                                  // An element exists only for a (P row, E column) pair with at
                                  // least one match.
                                  if (nmatch > 0) { ++pelem; }
                              }
                      }

                  //NECESSARY INFORMATION OBTAINED, BEGINNING THE EXPRESION ALLOCATION
                  int psize = 2;
                  // Sparse when fewer than all m×k pairs matched.
                  bool psp  = (pelem < pdim0 * wshape1);
                  rs.Alloc_expr(psize,pelem,pnnz,psp,pptr);

                  int prptr     = rs.Ptr_base;
                  int pidxs     = rs.Nidxs_base;
                  // Temporary sparsity block when the result is dense; popped after the checks.
                  int rsp       = psp ? rs.Sp_base : rs.Alloci64(pelem);
                  int pfcof     = rs.Cof_base;
                  int preshape  = rs.Shape_base;
                  int pcodeptr  = rs.Codeptr_base;
                  int pcodei    = rs.Code_base;
                  int pcodec    = rs.Cconst_base;
                  long[] rsl    = rs.I64;
                  double[] rsd  = rs.F64;
                  int[] rsi     = rs.I32;

                  // Placeholder values; entries 1..pelem are each overwritten as their element is
                  // emitted, and entry 0 just below.
                  for (int a = 0; a < pelem + 1; ++a){
                      rsi[prptr+a] = -9999;
                  }
                  rsi[prptr] = 0;
                  if (pptr > 0) { rsi[pcodeptr] = 0; }
                  rsi[preshape]   = pdim0;
                  rsi[preshape+1] = wshape1;
                  int pidx   = 0; //idxs ordinal
                  int pelem2 = 0; // element ordinal
                  int pcode  = 0; // code ordinal
                  for (int b = 0; b < pnnz; ++b){
                      rsd[pfcof+b] = 0.0;
                  }

                  // Fill pass: the same merge as the counting pass, now writing terms.
                  S_nzi = 0;
                  while (S_nzi < allS_nnz)
                      {
                          int Sbeg = S_nzi;
                          long idx0 = xsl[allS_nnz_loc+S_nzi] / pdim1;
                          for (; S_nzi < allS_nnz && xsl[allS_nnz_loc+S_nzi] < (idx0+1)*pdim1; ++S_nzi){}
                          int eidx = 0;
                          while (eidx < wnelem)
                              {
                                  int ebeg = eidx;
                                  long ecol = wsl[wnzi+xsi[idxs+eidx]] % wshape1;
                                  for (++eidx; eidx < wnelem && wsl[wnzi+xsi[idxs+eidx]] % wshape1 == ecol; ++eidx){}
                                  int ej = ebeg;
                                  int pj = Sbeg;
                                  int nmatch = 0;
                                  while (pj < S_nzi && ej < eidx)
                                      {
                                          int eel = xsi[idxs+ej];
                                          if (xsl[allS_nnz_loc+pj] % pdim1 < wsl[wnzi+eel] / wshape1) { ++pj; }
                                          else if (xsl[allS_nnz_loc+pj] % pdim1 > wsl[wnzi+eel] / wshape1) { ++ej; }
                                          else {
                                              for (int k3 = wsi[wptr+eel], k3end = wsi[wptr+eel+1]; k3 < k3end; ++k3){
                                                  rsl[pidxs+pidx] = wsl[widxs+k3];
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
                                                  // pj is the matched P nonzero's ordinal, also used
                                                  // as the ordinal into the parameter indexes.
                                                  rsd[pcodec+pcode] = xsi[sparidxs+pj];
                                                  ++pcode;
                                                  rsi[pcodei+pcode] = (int)OpCode.TERM_END;
                                                  ++pcode;
                                                  rsi[pcodeptr+pidx+1] = pcode;
                                                  ++pidx;
                                              }
                                              ++nmatch;
                                              ++pj;
                                              ++ej;
                                          }
                                      }
                                  if (nmatch > 0){
                                      // ecol runs ascend within a P row because idxs is sorted by
                                      // column, so elements come out in row-major order.
                                      rsl[rsp+pelem2] = idx0 * wshape1 + ecol;
                                      rsi[prptr+pelem2+1] = pidx;
                                      ++pelem2;
                                  }
                              }
                      }

                  // The fill must reproduce the counted code, term and element lengths exactly.
                  if (pcode != pptr) { throw new UnexpectedError("Internal! Incorrect a-code length"); }
                  if (pidx != pnnz) { throw new UnexpectedError("Internal! Incorrect nnz length"); }
                  if (pelem2 != pelem) { throw new UnexpectedError("Internal! Incorrect nelem length"); }
                  if (rsi[prptr+pelem2] != pnnz) { throw new UnexpectedError("Internal! Incorrect ptr"); }
                  if (!psp)
                      {
                          rs.Popi64(pelem);
                      }
              }
              // Releases all scratch in xs, including the parameter indexes.
              xs.Clear();
          }
        /// <summary>.</summary>
        public override string ToString(){
          // Renders as ExprMulParamLeft(P,E).
          return new evnerel.fusion.Utils.StringBuffer().A("ExprMulParamLeft(").A(((Expression)P).ToString()).A(",").A(E.ToString()).A(")").ToString();
        }
    }
}
