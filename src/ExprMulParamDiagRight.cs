/*
 * Computes the vector diag(E*P) for a 2-D expression E of shape m x n and a parameter P of shape n
 * x m. Result entry r collects the terms of E[r,k] for each k where P[k,r] is nonzero. The
 * parameter's nonzeros are first counting-sorted by column on xs, so they group by result row just
 * as E's row-major elements do. Eval then either merges against E's sparsity pattern or, when E is
 * dense, looks elements up directly. Each path sizes the result on rs in a counting pass and fills
 * it in a second pass over the same pairs.
 */
namespace evnerel
{
  namespace fusion
  {
    /// <summary>
    /// Diagonal of the product of an expression with a parameter, diag(E*P). The parameter must have the transposed shape of the expression.
    /// </summary>
    public sealed class ExprMulParamDiagRight : BaseExpression
    {
      Expression E; /// Expression
      Parameter  P; /// Parameter

      /// <summary>
      /// The result is a vector of length e.GetDim(0). Both operands must be matrices, with P's
      /// extents the reverse of E's; for example, E of 2x3 needs P of 3x2.
      /// </summary>
      public ExprMulParamDiagRight(Expression e, Parameter p) : base(BaseExpression.ModelFrom(p.GetModel(), e), new int[] { e.GetDim(0) })
      {
        P = p;
        E = e;

        if (p.GetND() != 2 || e.GetND() != 2) throw new DimensionError("Invalid operand dimensions for multiplication");
        if (p.GetDim(1) != e.GetDim(0) || p.GetDim(0) != e.GetDim(1)) throw new DimensionError("Invalid operand dimensions for multiplication");
      }

      public override void Eval(
          WorkStack rs, /// Workstack 1
          WorkStack ws, /// Workstack 2
          WorkStack xs, /// Workspace stack
          bool cache_eval)
      {
        E.Recursive_eval(ws, rs, xs, cache_eval);
        ws.Pop_expr();

        int[] ws_i32 = ws.I32;
        long[] ws_i64 = ws.I64;
        double[] ws_f64 = ws.F64;

        int ws_nd = ws.Nd;
        int ws_nelem = ws.Nelem; int ws_nnz = ws.Nnz;
        bool ws_hassp = ws.Hassp;
        int ws_ptr_base = ws.Ptr_base; int ws_ncodeatom = ws.Ncodeatom;
        int ws_shape_base = ws.Shape_base;
        int ws_sp_base = ws.Sp_base;
        int ws_nidxs_base = ws.Nidxs_base;
        int ws_cof_base = ws.Cof_base;
        int ws_cconst_base = ws.Cconst_base;
        int ws_codeptr_base = ws.Codeptr_base; int ws_code_base = ws.Code_base;

        // The evaluated shape of E is checked against P again; dimx and dimy below are taken from
        // this shape.
        if (ws_nd != 2 || ws_i32[ws_shape_base] != P.GetDim(1) || ws_i32[ws_shape_base + 1] != P.GetDim(0))
          throw new DimensionError("Invalid operand dimensions for multiplication");

        // COMPUTE sub indices of A corresponding to a block chunk.

        int num = P.GetNumNonzero();

        int osubs = xs.Alloci64(num);
        long[] subs = xs.I64;
        int oidx = xs.Alloci32(P.GetNumNonzero());
        int[] idx = xs.I32;
        P.GetAllIndexes(idx, oidx);

        P.GetSp(subs, osubs);

        // A_n is P's column count, which equals dimx, E's row count. A parameter index s splits
        // into row s / A_n and column s % A_n. An E index t splits into row t / dimy and column t
        // % dimy.
        int A_n = P.GetDim(1);
        int dimx = ws_i32[ws_shape_base];
        int dimy = ws_i32[ws_shape_base + 1];

        // sort index by column key
        int ibuf = xs.Alloci32(num);
        // Counting sort by parameter column. Slot jcol+c+1 first counts column c, and the prefix
        // sum turns jcol+c into the start of column c. Example with A_n 2 and subs {1,2,3}: the
        // columns are 1,0,1, the starts are 0 and 1, and ibuf becomes {1,0,2}.
        int jcol = xs.Alloci32(A_n + 1);
        int[] buf = xs.I32;
        for (int i = 0, sz = A_n + 1; i < sz; ++i)
          buf[jcol + i] = 0;
        for (int i = 0; i < num; ++i)
          ++buf[(int)(jcol + (subs[osubs + i] % A_n) + 1)];
        // Only the starts of columns 0..A_n-1 are read later, so slot jcol+A_n is left as a count.
        for (int i = 1; i < A_n; ++i)
          buf[jcol + i] += buf[jcol + i - 1];
        // Placement keeps input order within a column; the inner merges below need each column
        // group ascending by parameter row.
        for (int i = 0; i != num; ++i)
        {
          long jcolA_i = subs[osubs + i] % A_n;
          buf[ibuf + buf[(int)(jcol + jcolA_i)]] = i;
          ++buf[(int)(jcol + jcolA_i)];
        }
        // Go through all chunks B(:,subs) and find entries (i,j) of A
        // for which (i, j mod P.numcol) is non-zero and
        // (i,j) is in B.
        if (ws_hassp)
        {
          /*  Pre-calculate expression list length and
           NNZ  */
          int tcount = 0, ccount = 0, nzcount = 0;
          // The outer merge pairs E's row groups with the parameter's column groups. On equal
          // keys, both cursors jump past their groups, and an inner merge matches E's column
          // against the parameter's row inside them.
          int ii = 0;
          for (int jj = 0; jj < ws_nelem && ii < num; )
          {
            long bi = ws_i64[ws_sp_base + jj] / dimy;
            long ai = subs[osubs + buf[ibuf + ii]] % A_n;
            if (bi < ai)
              ++jj;
            else if (bi > ai)
              ++ii;
            else
            {
              int j0 = jj; ++jj;
              int i0 = ii; ++ii;
              while (jj < ws_nelem && ws_i64[ws_sp_base + jj] / dimy == bi)
                jj++;
              while (ii < num && subs[osubs + buf[ibuf + ii]] % A_n == ai)
                ii++;
              int jj0 = j0;
              int ii0 = i0;
              bool lNnz = false;
              while (jj0 < jj && ii0 < ii)
              {
                long bj = ws_i64[ws_sp_base + jj0] % dimy;
                long aj = subs[osubs + buf[ibuf + ii0]] / A_n;
                if (bj < aj)
                  ++jj0;
                else if (bj > aj)
                  ++ii0;
                else
                {
                  lNnz = true;
                  int ul = ws_i32[ws_ptr_base + jj0 + 1] - ws_i32[ws_ptr_base + jj0];
                  tcount += ul;
                  ccount += ws_ncodeatom > 0 ?
                    ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + jj0 + 1]] - ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + jj0]] + 4 * ul : 3 * ul;
                  ++jj0;
                  ++ii0;
                }
              }
              // A row becomes a result element only when at least one pair matched, so nzcount can
              // be below the number of shared keys.
              if (lNnz)
              {
                ++nzcount;
              }
            }
          }
          int shape_dim = 1;
          // The sparsity pattern is kept only when some row has no element. Otherwise every row
          // 0..dimx-1 got an element in order, and the indexes written go to a temporary block
          // from Alloci64 that the Popi64 below removes.
          bool sp_is_owned = nzcount < dimx;
          rs.Alloc_expr(shape_dim, nzcount, tcount, sp_is_owned, ccount);

          int rs_ptr = rs.Ptr_base;
          int rs_nidxs = rs.Nidxs_base;
          int rs_sp = (sp_is_owned) ? rs.Sp_base : rs.Alloci64(nzcount);
          int rs_cof = rs.Cof_base;
          bool rs_hassp = rs.Hassp;
          int rs_shape = rs.Shape_base;
          int rs_codeptr = rs.Codeptr_base; int rs_code = rs.Code_base;
          int rs_cconst = rs.Cconst_base;

          long[] rs_i64 = rs.I64;
          double[] rs_f64 = rs.F64;
          int[] rs_i32 = rs.I32;
          rs_i32[rs_ptr] = 0;
          // The result's single extent is E's row count.
          rs_i32[rs_shape] = dimx;
          // When nzcount is zero, nothing is written beyond the shape and the first pointer, and
          // the result is an all-zero vector.
          if (nzcount > 0)
          {
            if (ccount > 0) rs_i32[rs_codeptr] = 0;

            int ilist = 0;
            int jlist = 0; // Final nz count
            int icode = 0;

            ii = 0;
            // The filling pass repeats the counting merge. Here the unequal cases skip whole
            // groups, which reaches the same pairs because every element of a skipped group shares
            // its key.
            for (int jj = 0; jj < ws_nelem && ii < num; )
            {
              long bi = ws_i64[ws_sp_base + jj] / dimy;
              long ai = subs[osubs + buf[ibuf + ii]] % A_n;
              if (bi < ai) { for (; jj < ws_nelem && ws_i64[ws_sp_base + jj] / dimy == bi; ++jj) { } }
              else if (bi > ai) { for (; ii < num && subs[osubs + buf[ibuf + ii]] % A_n == ai; ++ii) { } }
              else
              {
                int j0 = jj; ++jj;
                int i0 = ii; ++ii;
                while (jj < ws_nelem && ws_i64[ws_sp_base + jj] / dimy == bi)
                  jj++;
                while (ii < num && subs[osubs + buf[ibuf + ii]] % A_n == ai)
                  ii++;
                int jj0 = j0;
                int ii0 = i0;
                int lNnz2 = 0;
                while (jj0 < jj && ii0 < ii)
                {
                  long bj = ws_i64[ws_sp_base + jj0] % dimy;
                  long aj = subs[osubs + buf[ibuf + ii0]] / A_n;
                  if (bj < aj)
                    ++jj0;
                  else if (bj > aj)
                    ++ii0;
                  else
                  {
                    // Each term of the matched E element is copied with coefficient 0 and a code
                    // sequence: entry 2 with E's coefficient, E's own code plus entry 3 when
                    // present, entry 1 with the parameter index, then entry 5.
                    for (int i = ws_i32[ws_ptr_base + jj0], sz = ws_i32[ws_ptr_base + jj0 + 1]; i < sz; ++i)
                    {
                      rs_i64[rs_nidxs + ilist] = ws_i64[ws_nidxs_base + i];
                      rs_f64[rs_cof + ilist] = 0;
                      rs_i32[rs_code + icode] = 2;
                      rs_f64[rs_cconst + icode] = ws_f64[ws_cof_base + i];
                      ++icode;
                      if (ws_ncodeatom > 0)
                      {
                        for (int k = ws_i32[ws_codeptr_base + i], sz1 = ws_i32[ws_codeptr_base + i + 1]; k < sz1; ++k)
                        {
                          rs_i32[rs_code + icode] = ws_i32[ws_code_base + k];
                          rs_f64[rs_cconst + icode] = ws_f64[ws_cconst_base + k];
                          ++icode;
                        }
                        rs_i32[rs_code + icode] = 3;
                        ++icode;
                      }
                      rs_i32[rs_code + icode] = 1;
                      // buf is the xs integer array fetched last, so the matched nonzero's
                      // parameter index is read through it at oidx plus that nonzero's original
                      // position from the sort.
                      rs_f64[rs_cconst + icode] = buf[oidx + buf[ibuf + ii0]];
                      ++icode;
                      rs_i32[rs_code + icode] = 5;
                      ++icode;
                      rs_i32[rs_codeptr + ilist + 1] = icode;
                      ++ilist;
                    }
                    ++lNnz2;
                    ++jj0; ++ii0;
                  }
                }
                // the intersection was non-empty
                if (lNnz2 > 0)
                {
                  // The element's index is the result row bi, and its term range ends at ilist.
                  rs_i64[rs_sp + jlist] = bi;
                  rs_i32[rs_ptr + jlist + 1] = ilist;
                  ++jlist;
                }
              } // else
            } // for

            // These checks confirm that the filling pass wrote exactly the elements and terms the
            // counting pass sized.
            if (nzcount > rs_i32[rs_shape])
              throw new UnexpectedError("Internal: Invalid shape");
            if (jlist != nzcount)
              throw new UnexpectedError("Internal: Invalid num elements");
            if (ilist != tcount)
              throw new UnexpectedError("Internal: Invalid num nonzeros");
          } // if anynz
          // Drops the temporary index block that was reserved when the result turned out dense.
          if (!rs_hassp)
            rs.Popi64(nzcount);
        }

        else
        {
          // With E dense, E[r,k] is element r*dimy + k, so no merge is needed. Each parameter
          // column group becomes one result element, even when the E entries it selects hold no
          // terms. Example: with dimy 3, parameter column 1 and row 2 read E element 5.
          int tcount = 0, ccount = 0, nzcount = 0;
          for (int jj = 0; jj < num; )
          {
            long bi = subs[osubs + buf[ibuf + jj]] % A_n;
            int j0 = jj; ++jj;
            while (jj < num && subs[osubs + buf[ibuf + jj]] % A_n == bi)
              ++jj;
            for (int ii = j0; ii < jj; ++ii)
            {
              long aj  = subs[osubs + buf[ibuf + ii]] / A_n;
              long col = bi * dimy + aj;
              // l and u bound that E element's terms; its code length is read from codeptr only
              // when E carries code atoms.
              int l = ws_i32[(int)(ws_ptr_base + col)];
              int u = ws_i32[(int)(ws_ptr_base + col + 1)];
              int d = u - l;
              int lcode = ws_ncodeatom > 0 ? ws_i32[ws_codeptr_base + l] : 0;
              int ucode = ws_ncodeatom > 0 ? ws_i32[ws_codeptr_base + u] : 0;

              tcount += d;
              ccount += ws_ncodeatom > 0 ? ucode - lcode + 4 * d : 3 * d;
            }
            ++nzcount;
          }

          int shape_dim = 1;
          bool sp_is_owned = nzcount < dimx;
          rs.Alloc_expr(shape_dim, nzcount, tcount, sp_is_owned, ccount);

          int rs_ptr = rs.Ptr_base;
          int rs_nidxs = rs.Nidxs_base;
          int rs_sp = (sp_is_owned) ? rs.Sp_base : rs.Alloci64(nzcount);
          int rs_cof = rs.Cof_base;
          bool rs_hassp = rs.Hassp;
          int rs_shape = rs.Shape_base;
          int rs_codeptr = rs.Codeptr_base; int rs_code = rs.Code_base;
          int rs_cconst = rs.Cconst_base;

          long[] rs_i64 = rs.I64;
          double[] rs_f64 = rs.F64;
          int[] rs_i32 = rs.I32;

          rs_i32[rs_ptr] = 0;
          if (ccount > 0) rs_i32[rs_codeptr] = 0;

          rs_i32[rs_shape] = dimx;

          int ilist = 0;
          int jlist = 0;
          int icode = 0;

          for (int jj = 0; jj < num; )
          {
            long bi = subs[osubs + buf[ibuf + jj]] % A_n;
            int j0 = jj; ++jj;
            while (jj < num && subs[osubs + buf[ibuf + jj]] % A_n == bi)
              ++jj;

            for (int ii = j0; ii < jj; ++ii)
            {
              long aj  = subs[osubs + buf[ibuf + ii]] / A_n;
              long col = bi * dimy + aj;

              int lnz = ws_i32[(int)(ws_ptr_base + col)];
              int unz = ws_i32[(int)(ws_ptr_base + col + 1)];

              for (int k = lnz; k < unz; ++k)
              {
                rs_i64[rs_nidxs + ilist] = ws_i64[ws_nidxs_base + k];
                rs_f64[rs_cof + ilist] = 0;
                rs_i32[rs_code + icode] = 2;
                rs_f64[rs_cconst + icode] = ws_f64[ws_cof_base + k];
                ++icode;
                if (ws_ncodeatom > 0)
                {
                  for (int l = ws_i32[ws_codeptr_base + k], sz = ws_i32[ws_codeptr_base + k + 1]; l < sz; ++l)
                  {
                    rs_i32[rs_code + icode] = ws_i32[ws_code_base + l];
                    rs_f64[rs_cconst + icode] = ws_f64[ws_cconst_base + l];
                    ++icode;
                  }
                  rs_i32[rs_code + icode] = 3;
                  ++icode;
                }
                rs_i32[rs_code + icode] = 1;
                rs_f64[rs_cconst + icode] = buf[oidx + buf[ibuf + ii]];
                ++icode;
                rs_i32[rs_code + icode] = 5;
                ++icode;
                rs_i32[rs_codeptr + ilist + 1] = icode;
                ++ilist;
              }
            }

            // Every column group yields an element here, so jlist advances once per distinct
            // parameter column.
            rs_i64[rs_sp + jlist] = bi;
            rs_i32[rs_ptr + jlist + 1] = ilist;
            ++jlist;
          }

          if (nzcount > rs_i32[rs_shape])
            throw new UnexpectedError("Internal: Invalid shape");
          if (jlist != nzcount)
            throw new UnexpectedError("Internal: Invalid num elements");
          if (ilist != tcount)
            throw new UnexpectedError("Internal: Invalid num nonzeros");
          if (!rs_hassp)
            rs.Popi64(nzcount);
        }
        // Releases the scratch holding subs, the indexes and the sort buffers.
        xs.Clear();
      }

      /* =========================================================
       * toString()
       *
       */
      public override string ToString()
      {
        return new System.Text.StringBuilder().Append("ExprMulParamDiagRight(")
          .Append(E.ToString())
          .Append(",")
          .Append(P.ToString())
          .Append(")")
          .ToString();
      }
    }
  }
}
