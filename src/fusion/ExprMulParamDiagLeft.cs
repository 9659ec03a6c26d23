/*
 * Builds the diagonal of P*E for a 2-D parameter P and a 2-D expression E whose shape is P's
 * transposed, so result element i is the sum over k of P[i,k]*E[k,i]. Eval evaluates E onto ws,
 * pairs each nonzero P[i,k] with E[k,i], and writes a one-dimensional result onto rs. Each result
 * term keeps E's variable index, gets a zero linear coefficient, and carries code combining E's
 * coefficient and atoms with the parameter's index. Scratch arrays live on xs and are released
 * with xs.Clear at the end.
 */
using System;
using evnerel.fusion.Utils;


namespace evnerel.fusion
{
  /// <summary>
  /// Computes the diagonal of the product of a matrix parameter
  /// on the left and a matrix expression on the right.
  /// 
  /// 
  /// </summary>
  public sealed class ExprMulParamDiagLeft : BaseExpression
  {
    private Expression E;
    private Parameter P;
    public ExprMulParamDiagLeft(Parameter p, Expression e) : base(BaseExpression.ModelFrom (p.GetModel (), e), new int[] {e.GetDim(1)})
    {
      P = p; E = e;


      if (p.GetND() != 2 || e.GetND() != 2) throw new DimensionError("Invalid operand dimensions for multiplication");
      // P must be m×n and E n×m, for example P 3×2 with E 2×3, so each diagonal entry i has both a
      // row of P and a column of E.
      if (p.GetDim(1) != e.GetDim(0) || p.GetDim(0) != e.GetDim(1)) throw new DimensionError("Invalid operand dimensions for multiplication");
    }

    public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
    {
      // E writes its evaluated form on ws and uses rs as working space, so rs must stay free until
      // Alloc_expr below; after Pop_expr the code still reads E's arrays and bases.
      E.Recursive_eval(/* ws_top */ws, /*ws_sub*/rs, /*xs*/xs, cache_eval);
      ws.Pop_expr();
      int[] ws_i32      = ws.I32, 
        ws_ptr      = ws.I32, 
        ws_shape    = ws.I32, 
        ws_code     = ws.I32, 
        ws_codeptr  = ws.I32, 
        ws_idxs     = ws.I32;

      long[] ws_i64      = ws.I64, 
        ws_sp       = ws.I64, 
        ws_idxs_i64 = ws.I64;

      double[] ws_f64    = ws.F64, 
        ws_cof      = ws.F64, 
        ws_cconst   = ws.F64;
      int nd = ws.Nd; 
      int numelem = ws.Nelem;
      int numnz = ws.Nnz; 
      bool hassp = ws.Hassp;
      int ptr = ws.Ptr_base; 
      int codeatomnum = ws.Ncodeatom; 
      int shape = ws.Shape_base; 
      int sp = ws.Sp_base; 
      int nidxs = ws.Nidxs_base; 
      int cof = ws.Cof_base; 
      int cconst = ws.Cconst_base; 
      int codeptr = ws.Codeptr_base; 
      int code = ws.Code_base;
      if (nd != 2 || ws_shape[shape + 0] != P.GetDim(1) || ws_shape[shape + 1] != P.GetDim(0))
      {
        throw new DimensionError("Invalid operand dimensions for multiplication");
      }

      // extract matrix structure
      int mNummat = P.GetNumNonzero();
      // P's nonzero positions as row-major linear indices: row = index / mdim1 and column = index
      // % mdim1. The loops below treat them as ascending.
      int mSpptr  = xs.Alloci64(mNummat);
      long[] msp = xs.I64;
      P.GetSp(msp, mSpptr);

      int mdim0 = P.GetDim(0), mdim1 = P.GetDim(1);

      int eeDim1 = ws_shape[shape + 1];
      // Parameter index of each P nonzero, in the same order as msp; the one for a matched nonzero
      // becomes the constant of opcode 1.
      int iIndexesLen = xs.Alloci32(P.GetNumNonzero ());
      int[] i_indexes = xs.I32;
      P.GetAllIndexes (i_indexes, iIndexesLen);

      // Sparse E carries linear indices in ws_sp, so finding E[k,i] needs a search; the dense
      // branch computes positions directly.
      if (hassp)
      {
        // sort the expression elements by column
        int srcperm = xs.Alloci32(numelem);
        // Counting sort of E's elements by column. Counts go to slot column+1, prefix sums turn
        // them into column starts, and the placement loop fills srcperm. Example: eeDim1 = 2 and
        // sp = [1,2,3] (columns 1,0,1) give counts [0,1,2], prefix [0,1,3] and srcperm [1,0,2].
        // The sort is stable, so each column keeps E's element order.
        int cntptr = xs.Alloci32(eeDim1 + 1);
        int[] cntlen = xs.I32;
        for (int i = 0, e = eeDim1 + 1; i < e; ++i) cntlen[cntptr + i] = 0;
        for (int i = 0, e = numelem; i < e; ++i) cntlen[(int)(cntptr + ws_sp[sp + i] % eeDim1 + 1L)]++;
        for (int i = 0, e = eeDim1; i < e; ++i) cntlen[cntptr + i + 1] += cntlen[cntptr + i];
        for (int i = 0, e = numelem; i < e; ++i)
        {
          long idx = ws_sp[sp + i] % eeDim1;
          // After this loop each count slot holds the end of its column; only srcperm is read
          // afterwards.
          cntlen[srcperm + cntlen[(int)(cntptr + idx)]] = i;
          cntlen[(int)(cntptr + idx)]++;
        }


        // nblocks counts diagonal entries with at least one matching pair, ii counts terms and
        // jjlen counts code atoms; the second pass must write exactly these amounts.
        int nblocks = 0, ii = 0, jjlen = 0, jj = 0, jjj = 0;

        // count result elements, nonzeros and code atoms
        while (jjj < mNummat && jj < numelem)
        {
          int ind = cntlen[srcperm + jj];
          long row = msp[mSpptr + jjj] / mdim1;
          long col = ws_sp[sp + ind] % eeDim1;
          // The P row or E column with the smaller index has no partner, so its whole group is
          // skipped.
          if (row < col) { for (; jjj < mNummat && msp[mSpptr + jjj] < (row + 1L) * mdim1; jjj++) ; }
          else if (col < row) { for (; jj < numelem && ws_sp[sp + cntlen[srcperm + jj]] % eeDim1 == col; jj++) ; }
          else
          {
            // Equal indices i: mark P row i as [jjj_s, jjj) and E column i as [jjsz, jj), then
            // merge P's column k against E's row k.
            int jjsz = jj;
            int jjj_s = jjj;
            for (; jjj < mNummat && msp[mSpptr + jjj] < (row + 1L) * mdim1; jjj++) ;
            for (; jj < numelem && ws_sp[sp + cntlen[srcperm + jj]] % eeDim1 == col; jj++) ;

            bool jjfound = false;
            while (jjj_s < jjj && jjsz < jj)
            {
              long midxs_i = msp[mSpptr + jjj_s] % mdim1;
              int nmidx = cntlen[srcperm + jjsz];
              long eeidxs_j = ws_sp[sp + nmidx] / eeDim1;
              if (midxs_i < eeidxs_j) jjj_s++;
              else if (midxs_i > eeidxs_j) jjsz++;
              else
              {
                // A match contributes every term of E[k,i]. Each term needs opcodes 2, 1 and 5,
                // plus its own atoms and opcode 3 when E has code. Example: 2 terms holding 5
                // atoms give 5 + 2*4 = 13.
                int jjlen_tmp = ws_ptr[ptr + nmidx + 1] - ws_ptr[ptr + nmidx];
                ii += jjlen_tmp;
                jjfound = true;

                // count number of code atoms in this block
                jjlen += codeatomnum > 0 ? ws_codeptr[codeptr + ws_ptr[ptr + nmidx + 1]] - ws_codeptr[codeptr + ws_ptr[ptr + nmidx]] + 4 * jjlen_tmp : 3 * jjlen_tmp;

                jjj_s++;
                jjsz++;
              }
            }

            if (jjfound)
              nblocks++;
          }
        }

        // The result is sparse only when some diagonal entry has no pair; for example, mdim0 = 4
        // with 3 blocks gives 3 stored elements.
        bool hassp2 = nblocks < mdim0;
        int k = 1;
        rs.Alloc_expr(k, nblocks, ii, hassp2, jjlen);
        // A dense result has no sp area, so a temporary i64 block of nblocks takes the row writes
        // and is popped again at the end.
        int r_ptr = rs.Ptr_base, _rs_nidxs = rs.Nidxs_base, _rs_sp = hassp2 ? rs.Sp_base : rs.Alloci64(nblocks), r_cof = rs.Cof_base;
        bool _rs_hassp = rs.Hassp;
        int _rs_shape = rs.Shape_base,
          _rs_codeptr = rs.Codeptr_base,
          _rs_code = rs.Code_base,
          _rs_cconst = rs.Cconst_base;

        long[] i64 = rs.I64;
        double[] fop = rs.F64;
        int[] i32 = rs.I32;

        i32[r_ptr] = 0;
        i32[_rs_shape] = mdim0;
        if (nblocks > 0)
        {
          if (ii > 0) i32[_rs_codeptr] = 0;
          int pk = 0, ptc = 0/*for col traverse*/, rs_nel = 0;

          jjj = 0; jj = 0;
          while (jjj < mNummat && jj < numelem)
          {
            int ind = cntlen[srcperm + jj];
            long row = msp[mSpptr + jjj] / mdim1;
            long col = ws_sp[sp + ind] % eeDim1;

            if (row < col) { for (; jjj < mNummat && msp[mSpptr + jjj] < (row + 1L) * mdim1; jjj++) ; }
            else if (col < row) { for (; jj < numelem && ws_sp[sp + cntlen[srcperm + jj]] % eeDim1 == col; jj++) ; }
            else
            {
              int jjsz = jj;
              int jjj_s = jjj;
              for (; jjj < mNummat && msp[mSpptr + jjj] < (row + 1L) * mdim1; jjj++) ;
              for (; jj < numelem && ws_sp[sp + cntlen[srcperm + jj]] % eeDim1 == col; jj++) ;

              int nactive = 0;
              while (jjj_s < jjj && jjsz < jj)
              {
                long midxs_i = msp[mSpptr + jjj_s] % mdim1;
                int nmidx = cntlen[srcperm + jjsz];
                long e_idxs_j = ws_sp[sp + nmidx] / eeDim1;
                if (midxs_i < e_idxs_j) jjj_s++;
                else if (midxs_i > e_idxs_j) jjsz++;
                else
                {
                  for (int l = ws_ptr[ptr + nmidx], lend = ws_ptr[ptr + nmidx + 1]; l < lend; ++l)
                  {
                    // The linear coefficient is zero; E's coefficient goes into the code as the
                    // constant of opcode 2.
                    fop[r_cof + rs_nel] = 0;
                    i64[_rs_nidxs + rs_nel] = ws_idxs_i64[nidxs + l];

                    i32[_rs_code + pk] = 2;
                    fop[_rs_cconst + pk] = ws_cof[cof + l];
                    pk++;
                    if (codeatomnum > 0)
                    {
                      for (int m = ws_codeptr[codeptr + l], mend = ws_codeptr[codeptr + l + 1]; m < mend; ++m)
                      {
                        i32[_rs_code + pk] = ws_code[code + m];
                        fop[_rs_cconst + pk] = ws_cconst[cconst + m];
                        pk++;
                      }
                      i32[_rs_code + pk] = 3;
                      pk++;
                    }
                    i32[_rs_code + pk] = 1;
                    // Parameter index of P's matched nonzero jjj_s, read from the xs int array
                    // that GetAllIndexes filled.
                    fop[_rs_cconst + pk] = cntlen[iIndexesLen + jjj_s];
                    pk++;
                    i32[_rs_code + pk] = 5;
                    pk++;
                    i32[_rs_codeptr + (rs_nel + 1)] = pk;
                    rs_nel++;
                  }
                  jjj_s++; jjsz++;
                  nactive++;
                }
              }
              if (nactive > 0)
              {
                // The block's sparse index is its diagonal position, and ptr closes it at the
                // running term count.
                i64[_rs_sp + ptc] = row;
                i32[r_ptr + (ptc + 1)] = rs_nel;
                ptc++;
              }
            }
          }
        }
        if (!_rs_hassp) rs.Popi64(nblocks);
      }
      else
      {
        // dense expression
        int zidxptr = 0;
        int ctc = 0;
        int zidxssz = 0;
        int pj = 0;

        while (pj < mNummat)
        {
          long row = msp[mSpptr + pj] / mdim1;
          long j1 = (row + 1) * mdim1;

          bool fnd = false;
          for (; pj < mNummat && msp[mSpptr + pj] < j1; ++pj)
          {
            // Example: eeDim1 = 3 and a P nonzero at row 1, column 2 give jj = 2*3 + 1 = 7, which
            // is E[2,1].
            long jj = msp[mSpptr + pj] % mdim1 * eeDim1 + row;
            int len = ws_ptr[(int)(ptr + jj + 1)] - ws_ptr[(int)(ptr + jj)];
            zidxssz += len;
            fnd = true;
            ctc += codeatomnum > 0 ? ws_codeptr[codeptr + ws_ptr[(int)(ptr + jj + 1)]] - ws_codeptr[codeptr + ws_ptr[(int)(ptr + jj)]] + len * 4 : len * 3;
          }
          if (fnd) zidxptr++;
        }



        int k = 1;
        bool hassp3 = zidxptr < mdim0;
        rs.Alloc_expr(k, zidxptr, zidxssz, hassp3, ctc);
        int rptr = rs.Ptr_base, rnidxs = rs.Nidxs_base, rsp = hassp3 ? rs.Sp_base : rs.Alloci64(zidxptr), rcof = rs.Cof_base;
        bool rhassp = rs.Hassp;
        int _rs_shape = rs.Shape_base,
       rcodeptr = rs.Codeptr_base,
            rcode = rs.Code_base,
        rcconst = rs.Cconst_base;
        long[] i64 = rs.I64;
        double[] fop = rs.F64;
        int[] i32 = rs.I32;
        i32[rptr] = 0;
        if (ctc > 0) i32[rcodeptr] = 0;

        i32[_rs_shape] = mdim0;

        int zidxptr2 = 0, pksz = 0, pc = 0;
        pj = 0;

        // The second pass walks P the same way and emits each term with the same atom layout as
        // the sparse branch.
        while (pj < mNummat)
        {
          long row = msp[mSpptr + pj] / mdim1;
          long j1 = (row + 1) * mdim1;
          int jjsz = 0;
          for (; pj < mNummat && msp[mSpptr + pj] < j1; ++pj)
          {
            long jj = msp[mSpptr + pj] % mdim1 * eeDim1 + row;

            for (int l = ws_ptr[(int)(ptr + jj)], lend = ws_ptr[(int)(ptr + jj + 1)]; l < lend; ++l)
            {
              i64[rnidxs + pksz] = ws_idxs_i64[nidxs + l];
              fop[rcof + pksz] = 0;

              i32[rcode + pc] = 2;
              fop[rcconst + pc] = ws_cof[cof + l];
              pc++;
              if (codeatomnum > 0)
              {
                for (int k2 = ws_codeptr[codeptr + l], kk2 = ws_codeptr[codeptr + l + 1]; k2 < kk2; ++k2)
                {
                  i32[rcode + pc] = ws_code[code + k2];
                  fop[rcconst + pc] = ws_cconst[cconst + k2];
                  pc++;
                }
                i32[rcode + pc] = 3;
                pc++;
              }
              i32[rcode + pc] = 1;
              fop[rcconst + pc] = i_indexes[iIndexesLen + pj];
              pc++;
              i32[rcode + pc] = 5;
              pc++;
              i32[rcodeptr + (1 + pksz)] = pc;
              pksz++;
            }
            jjsz++;
          }
          if (jjsz > 0)
          {
            i64[rsp + zidxptr2] = row;
            i32[rptr + zidxptr2 + 1] = pksz;
            zidxptr2++;
          }
        }
        if (!rhassp) rs.Popi64(zidxptr);
      }
      xs.Clear();
    }

    public override String ToString()
    {
      return new evnerel.fusion.Utils.StringBuffer().A("ExprMulParamDiagLeft(").A(P.ToString()).A(",").A(E.ToString()).A(")").ToString();
    }
  }
}
