/*
 * Scales an expression's off-diagonal entries by the square root of two, taken with respect to two
 * equal-length dimensions; diagonal entries, with equal indices along both, are unchanged. Eval
 * evaluates the child onto ws and copies its pointers, shape, subscripts, coefficients and
 * sparsity positions to rs with the same shape. It then multiplies the coefficients of every
 * element whose two indices differ. When the child carries code atoms, each nonzero's atoms are
 * copied and two atoms are appended, the first holding that same factor, sqrt 2 off the diagonal
 * or 1.0 on it.
 */
using System;

namespace evnerel
{
  namespace fusion
  {
    public class ExprScaleVecPSD : BaseExpression
    {
      int Dim1, Dim0;
      private readonly Expression Expr;

      public ExprScaleVecPSD(int dim0, int dim1, Expression expr)
      : base(expr.GetModel(), expr.GetShape())
      {
        Expr = expr;
        Dim0 = dim0;
        Dim1 = dim1;
        // Only negativity and equality are checked here; the upper bound and equal lengths are
        // checked in Eval against the evaluated shape.
        if (dim0 < 0 || dim1 < 0 || dim0 == dim1)
          throw new DimensionError("Invalid symmetry dimensions");
      }

      // ExprScaleVecPSD
      public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, Boolean cache_eval)
      {
        Expr.Recursive_eval(ws, rs, xs, cache_eval);
        ws.Pop_expr();

        int nd = ws.Nd;
        int d_nnz = ws.Nnz;
        int d_nelem = ws.Nelem;
        int d_ncodeatom = ws.Ncodeatom;
        bool d_hasspstruct = ws.Hassp;

        int d_shape_base = ws.Shape_base,
            d_ptrb = ws.Ptr_base,
            d_codeb = ws.Code_base,
            d_codeptrb = ws.Codeptr_base,
            d_cconstb = ws.Cconst_base,
            d_subb = ws.Nidxs_base,
            d_spb = ws.Sp_base,
            d_cofb = ws.Cof_base;

        int[] d_i32 = ws.I32;
        long[] d_i64 = ws.I64;
        double[] d_f64 = ws.F64;

        if (Dim0 >= nd || Dim1 >= nd)
          throw new DimensionError("Invalid symmetry dimensions");
        if (d_i32[d_shape_base + Dim0] != d_i32[d_shape_base + Dim1])
          throw new DimensionError("Not symmetric in given dimensions");

        // lowdim is the product of dims before the lower symmetric dim, postblklen of dims between
        // the two, preblklen of dims after the higher one, and blkxlen equals midblklen, the
        // symmetric length. Example: shape [2,3,4,3,5] with dims 1 and 3 gives lowdim 2,
        // postblklen 4, preblklen 5, blkxlen 3.
        long preblklen = 1, midblklen = 1, postblklen = 1, blkxlen = 1;
        long lowdim = 1;
        {
          int i, iEnd;
          for (i = (0), iEnd = ((Dim0 < Dim1 ? Dim0 : Dim1)); i < iEnd; ++i)
            lowdim *= d_i32[d_shape_base + i];
        }
        {
          int i, iEnd;
          for (i = ((Dim0 < Dim1 ? Dim0 : Dim1) + 1), iEnd = ((Dim0 > Dim1 ? Dim0 : Dim1)); i < iEnd; ++i)
            postblklen *= d_i32[d_shape_base + i];
        }
        {
          int i, iEnd;
          for (i = ((Dim0 > Dim1 ? Dim0 : Dim1) + 1), iEnd = (nd); i < iEnd; ++i)
            preblklen *= d_i32[d_shape_base + i];
        }
        blkxlen = d_i32[d_shape_base + Dim0];
        midblklen = blkxlen;

        // Every nonzero gains exactly two atoms, so the code length grows by 2*nnz; a child with
        // no atoms gets none written.
        int tmpnnz = d_ncodeatom == 0 ? 0 : d_ncodeatom + d_nnz * 2;
        // Element count, nnz and sparsity flag are unchanged; only coefficients and code atoms
        // differ.
        rs.Alloc_expr(nd, d_nelem, d_nnz, d_hasspstruct, tmpnnz);

        int r_ptrb = rs.Ptr_base,
            r_shapeb = rs.Shape_base,
            r_subb = rs.Nidxs_base,
            r_spb = rs.Sp_base,
            r_cofb = rs.Cof_base,
            r_codeb = rs.Code_base,
            r_codeptrb = rs.Codeptr_base,
            r_cconstb = rs.Cconst_base;

        int[] r_i32 = rs.I32;
        long[] r_i64 = rs.I64;
        double[] r_f64 = rs.F64;

        // Copies ptr (nelem+1 entries), shape, subscripts and coefficients; the scaling below
        // edits the copied coefficients in place.
        Utils.Tools.Arraycopy(d_i32, d_ptrb, r_i32, r_ptrb, 1 + d_nelem);
        Utils.Tools.Arraycopy(d_i32, d_shape_base, r_i32, r_shapeb, nd);
        Utils.Tools.Arraycopy(d_i64, d_subb, r_i64, r_subb, d_nnz);
        Utils.Tools.Arraycopy(d_f64, d_cofb, r_f64, r_cofb, d_nnz);
        if (d_hasspstruct)
          Utils.Tools.Arraycopy(d_i64, d_spb, r_i64, r_spb, d_nelem);

        double rt2 = Utils.Tools.Sqrt(2.0);
        if (!d_hasspstruct)
        {
          int j = 0;
          // For a dense child, j is the linear element index walked in row-major order of the
          // five-factor view; ix_xmat is the index along the lower symmetric dim and ix_ymat along
          // the higher. Example: for a 2x2 matrix, elements 1 and 2 are scaled and 0 and 3 are
          // not.
          for (long i_preblk = 0; i_preblk < lowdim; ++i_preblk)
            for (long ix_xmat = 0; ix_xmat < blkxlen; ++ix_xmat)
              for (long i_postblk = 0; i_postblk < postblklen; ++i_postblk)
                for (long ix_ymat = 0; ix_ymat < midblklen; ++ix_ymat)
                  for (long i_preblk2 = 0; i_preblk2 < preblklen; ++i_preblk2)
                  {
                    if (ix_xmat != ix_ymat)
                      for (int c = r_i32[r_ptrb + j], cEnd = r_i32[r_ptrb + j + 1]; c < cEnd; ++c)
                        r_f64[r_cofb + c] *= rt2;
                    ++j;
                  }
        }
        else
        {
          // Row-major strides of the same five factors, used to decode each sparse position;
          // decoding uses only str[1] and str[3].
          long[] str = new long[5];

          str[4] = 1;
          str[3] = str[4] * preblklen;
          str[2] = str[3] * midblklen;
          str[1] = str[2] * postblklen;
          str[0] = str[1] * blkxlen;
          {
            int ix = 0, ixEnd = (d_nelem);
            for (; ix < ixEnd; ++ix)
            {
              long sp = d_i64[d_spb + ix];
              // Position 3 holds the index along the higher symmetric dim and position 1 along the
              // lower.
              long ymatix = (sp / str[3]) % midblklen;
              long xmatix = (sp / str[1]) % blkxlen;
              if (xmatix != ymatix)
                for (int c = r_i32[r_ptrb + ix], cEnd = r_i32[r_ptrb + ix + 1]; c < cEnd; ++c)
                  r_f64[r_cofb + c] *= rt2;
            }
          }
        }

        if (d_ncodeatom != 0)
        {
          // optr counts output nonzeros and onzc output atoms; codeptr[optr+1] closes each
          // nonzero's atom range.
          int optr = 0, onzc = 0;
          r_i32[r_codeptrb + optr] = 0;

          if (!d_hasspstruct)
          {
            int j = 0;
            for (long i_preblk = 0; i_preblk < lowdim; ++i_preblk)
              for (long i_blkdiag = 0; i_blkdiag < blkxlen; ++i_blkdiag)
                for (long i_postblk = 0; i_postblk < postblklen; ++i_postblk)
                  for (long i_blkdiag2 = 0; i_blkdiag2 < midblklen; ++i_blkdiag2)
                    for (long i_preblk2 = 0; i_preblk2 < preblklen; ++i_preblk2)
                    {
                      // The factor is appended even on the diagonal, as 1.0, so every nonzero
                      // gains the same number of atoms.
                      double coeff = i_blkdiag != i_blkdiag2 ? rt2 : 1.0;

                      for (int c = d_i32[d_ptrb + j], cEnd = d_i32[d_ptrb + j + 1]; c < cEnd; ++c)
                      {
                        for (int k = d_i32[d_codeptrb + c], kEnd = d_i32[d_codeptrb + c + 1]; k < kEnd; ++k)
                        {
                          r_i32[r_codeb + onzc] = d_i32[d_codeb + k];
                          r_f64[r_cconstb + onzc] = d_f64[d_cconstb + k];
                          ++onzc;
                        }
                        // Appends atom 2 with coeff as its constant, then atom 5.
                        r_i32[r_codeb + onzc] = 2;
                        r_f64[r_cconstb + onzc] = coeff;
                        ++onzc;
                        r_i32[r_codeb + onzc] = 5;
                        ++onzc;

                        r_i32[r_codeptrb + optr + 1] = onzc;
                        ++optr;
                      }
                      /* ----- end domain loop */
                      ++j;
                    }
          }
          else
          {
            long[] str = new long[5];

            str[4] = 1;
            str[3] = str[4] * preblklen;
            str[2] = str[3] * midblklen;
            str[1] = str[2] * postblklen;
            str[0] = str[1] * blkxlen;

            int ix = 0, ixEnd = (d_nelem);
            for (; ix < ixEnd; ++ix)
            {
              long sp = d_i64[d_spb + ix];
              long ymatix = (sp / str[3]) % midblklen;
              long xmatix = (sp / str[1]) % blkxlen;
              double coeff = xmatix != ymatix ? rt2 : 1.0;
              // r_ptrb holds a copy of the child's pointer array, so these ranges index the
              // child's code pointers directly.
              for (int j = r_i32[r_ptrb + ix], j1 = r_i32[r_ptrb + 1 + ix]; j < j1; ++j)
              {
                for (int k = d_i32[d_codeptrb + j], kEnd = d_i32[d_codeptrb + j + 1]; k < kEnd; ++k)
                {
                  r_i32[r_codeb + onzc] = d_i32[d_codeb + k];
                  r_f64[r_cconstb + onzc] = d_f64[d_cconstb + k];
                  ++onzc;
                }
                r_i32[r_codeb + onzc] = 2;
                r_f64[r_cconstb + onzc] = coeff;
                ++onzc;
                r_i32[r_codeb + onzc] = 5;
                ++onzc;

                r_i32[r_codeptrb + optr + 1] = onzc;
                ++optr;
              }
            }
          }
        }
      }
    }
  }
}
