/*
 * Sums an expression along dimension Dim, producing a result one rank lower whose shape drops that
 * dimension. Each output element concatenates the nonzero terms and code atoms of every input
 * element that agrees on all other indices, so the nnz and atom counts stay the same. A dense
 * input is handled by direct nested loops over the pre-Dim, post-Dim and summed indices. A sparse
 * input is first stably radix-sorted on its other indices using scratch on xs; consecutive runs
 * with equal remaining indices then form the output elements.
 */
using System;

namespace evnerel
{
  namespace fusion
  {
    public sealed class ExprSumReduce : BaseExpression
    {
      int Dim;
      private readonly Expression Expr;

      /// <summary>
      /// The shape is computed from dim before the bound check below runs.
      /// </summary>
      public ExprSumReduce(int dim, Expression expr)
      : base(expr.GetModel(), ComputeShape(dim, expr.GetShape()))
      {
        Expr = expr;
        Dim = dim;
        if (expr.GetShape().Length <= dim) throw new DimensionError("Invalid summing dimension");
      }

      // ExprSumReduce
      public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, Boolean cache_eval)
      {
        Expr.Recursive_eval(ws, rs, xs, cache_eval);
        ws.Pop_expr();

        int d_nd = ws.Nd;
        int d_shape_base = ws.Shape_base;
        int d_nelem = ws.Nelem;
        int d_nnz = ws.Nnz;
        int d_ncodeatom = ws.Ncodeatom;
        bool d_hasspstruct = ws.Hassp;
        int d_ptrb = ws.Ptr_base;
        int d_spb = ws.Sp_base;
        int d_subb = ws.Nidxs_base;
        int d_cofb = ws.Cof_base;
        int d_codeb = ws.Code_base;
        int d_codeptrb = ws.Codeptr_base;
        int d_cconstb = ws.Cconst_base;

        int[] d_i32 = ws.I32;
        long[] d_i64 = ws.I64;
        double[] d_f64 = ws.F64;

        // Placeholders; these offsets are set and read only in the sparse branch.
        int tmp1_idxsb = 99999, tmp2_idxsb = 99999, sortedidxsb = 99999;

        if (d_hasspstruct)
        {
          int maxdimlength = 0;
          for (int i = (0); i < (d_nd); ++i)
            if (maxdimlength < d_i32[d_shape_base + i])
              maxdimlength = d_i32[d_shape_base + i];
          // Scratch on xs: a count array sized for the longest dimension plus one, and two
          // permutation buffers of nelem entries that alternate between sort passes.
          tmp1_idxsb = xs.Alloci32(maxdimlength + 1);
          tmp2_idxsb = xs.Alloci32(d_nelem);
          sortedidxsb = xs.Alloci32(d_nelem);
        }

        int[] tmp_i32 = xs.I32; /* scratch space */

        if (d_hasspstruct)
        {
          int idxs1b = tmp2_idxsb, idxs2b = sortedidxsb;
          {
            int i, iEnd;
            // Start from the identity permutation, the child's own element order.
            for (i = (0), iEnd = (d_nelem); i < iEnd; ++i)
              tmp_i32[idxs1b + i] = i;
          }

          // When Dim is last, the other indices form the prefix of each linear position, so
          // increasing positions are already grouped and no sort is needed; this relies on the
          // child's sparsity positions being increasing.
          if (Dim < d_nd - 1)
          {
            /* sort the non-zeros and compute perm 
             * non-decreasing order along the given dimension */

            /* decoding multiindex */
            long[] mstride = new long[d_nd];
            // Row-major strides for decoding one index from a linear position.
            mstride[d_nd - 1] = 1;
            {
              int i, iEnd;
              for (i = (1), iEnd = (d_nd); i < iEnd; ++i)
                mstride[d_nd - i - 1] = mstride[d_nd - i] * d_i32[d_shape_base + d_nd - i];
            }

            // Lists the non-summed dims from last to first for a least-significant-first radix
            // sort. Example: nd=3, Dim=1 gives [2,0], so elements end up ordered by dim 0, then
            // dim 2, and by original order within equal keys, since every pass is stable.
            int[] perm_dims = new int[d_nd - 1];
            {
              int i, iEnd;
              for (i = (0), iEnd = (Dim); i < iEnd; ++i)
                perm_dims[d_nd - i - 1 - 1] = i;
              for (i = (Dim + 1), iEnd = (d_nd); i < iEnd; ++i)
                perm_dims[d_nd - i - 1] = i;
            }

            {
              int i, iEnd;
              for (i = (0), iEnd = (d_nd - 1); i < iEnd; ++i)
              {
                int curdim = perm_dims[i];
                int curlen = d_i32[d_shape_base + curdim];

                {
                  int j, jEnd;
                  // Counting-sort pass: clear counts, histogram each key at offset key+1,
                  // prefix-sum into start positions, then scatter in current order so equal keys
                  // keep their relative order.
                  for (j = (0), jEnd = (curlen + 1); j < jEnd; ++j)
                    tmp_i32[tmp1_idxsb + j] = 0;
                }
                {
                  int j, jEnd;
                  for (j = (0), jEnd = (d_nelem); j < jEnd; ++j)
                    tmp_i32[(int)(tmp1_idxsb + 1 + ((d_i64[d_spb + j] / mstride[curdim]) % curlen))]++;
                }
                {
                  int j, jEnd;
                  for (j = (0), jEnd = (curlen); j < jEnd; ++j)
                    tmp_i32[tmp1_idxsb + j + 1] += tmp_i32[tmp1_idxsb + j];
                }
                {
                  int j, jEnd;
                  for (j = (0), jEnd = (d_nelem); j < jEnd; ++j)
                  {
                    int ixidx = tmp_i32[idxs1b + j];
                    long sortkey = (d_i64[d_spb + ixidx] / mstride[curdim]) % curlen;
                    // The slot is used and then advanced, so the next element with the same key
                    // lands right after it.
                    tmp_i32[idxs2b + tmp_i32[(int)(tmp1_idxsb + sortkey)]] = ixidx;
                    tmp_i32[(int)(tmp1_idxsb + sortkey)]++;
                  }
                }
                {
                  // Swap so idxs1b always names the latest sorted permutation.
                  int btmp = idxs2b; idxs2b = idxs1b; idxs1b = btmp;
                }
              }
            }
          }

          /* determine the group length along the sum dims and the stride */
          int dimlen = 1;
          {
            int i, iEnd;
            for (i = (0), iEnd = (Dim); i < iEnd; ++i)
              dimlen *= d_i32[d_shape_base + i];
          }
          int summedlen = d_i32[d_shape_base + Dim];
          int postsumrank = 1;
          {
            int i, iEnd;
            for (i = (Dim + 1), iEnd = (d_nd); i < iEnd; ++i)
              postsumrank *= d_i32[d_shape_base + i];
          }
          // A linear position splits as acc*summedrank + summed*postsumrank + middle, so acc
          // indexes the dims before Dim and middle the dims after.
          int summedrank = summedlen * postsumrank; /* p * k := p * n * q  */


          /* count number of distinct structures  */
          int nncompr = 0;
          long oldacciidx = -1;
          long oldmiddleidx = -1;
          {
            int i, iEnd;
            for (i = (0), iEnd = (d_nelem); i < iEnd; ++i)
            {
              int curlpos = tmp_i32[idxs1b + i];
              long acciidx = (d_i64[d_spb + curlpos] / summedrank) % dimlen;
              long middleidx = (d_i64[d_spb + curlpos]) % postsumrank;
              // In sorted order equal (acc, middle) pairs are adjacent, so counting changes counts
              // output elements. Example: shape [2,3], Dim=0, positions 1,4,5 give middles 1,1,2
              // and nncompr = 2.
              if (oldmiddleidx != middleidx || oldacciidx != acciidx)
              {
                oldmiddleidx = middleidx;
                oldacciidx = acciidx;
                nncompr++;
              }
            }
          }

          int rshape = d_nd - 1;
          int rnelem = nncompr;
          int rnnz = d_nnz;
          int rncodeatom = d_ncodeatom;
          // Sparse only when some output position has no contributing element; in the example
          // above position 0 is missing and 2 < 3.
          bool isdomsparse = (nncompr < dimlen * postsumrank);

          rs.Alloc_expr(rshape, rnelem, rnnz, isdomsparse, rncodeatom);

          // A dense result has no sparsity array of its own, so an i64 block of nncompr entries is
          // taken from rs for the loop below to write positions into, and popped afterwards.
          int r_ptrb = rs.Ptr_base,
              r_shapeb = rs.Shape_base,
              r_subb = rs.Nidxs_base,
              r_spb = isdomsparse ? rs.Sp_base : rs.Alloci64(nncompr),
              r_cofb = rs.Cof_base,
              r_codeb = rs.Code_base,
              r_codeptrb = rs.Codeptr_base,
              r_cconstb = rs.Cconst_base;

          int[] r_i32 = rs.I32;
          long[] r_i64 = rs.I64;
          double[] r_f64 = rs.F64;

          {
            // The result shape is the input shape with Dim removed, as in ComputeShape.
            int i, iEnd;
            for (i = (0), iEnd = (Dim); i < iEnd; ++i)
              r_i32[r_shapeb + i] = d_i32[d_shape_base + i];
          }
          {
            int i, iEnd;
            for (i = (Dim + 1), iEnd = (d_nd); i < iEnd; ++i)
              r_i32[r_shapeb + i - 1] = d_i32[d_shape_base + i];
          }

          /* we use idxs1 to iterate through the elements in a sorted manor.  */

          int optr = 0;
          int onzix = 0;

          r_i32[r_ptrb + 0] = 0;

          if (rncodeatom > 0)
            r_i32[r_codeptrb + 0] = 0;

          int j_nzc = 0;
          int p = 0;
          // Each iteration takes one run of sorted elements sharing acc and middle, copies their
          // nonzeros and atoms in sorted order, and closes one output element at position
          // acc*postsumrank + middle.
          while (p < d_nelem)
          {
            int p0 = p;
            long oldacciidx1 = (d_i64[d_spb + tmp_i32[idxs1b + p0]] / summedrank) % dimlen;
            long middleidx1 = (d_i64[d_spb + tmp_i32[idxs1b + p0]]) % postsumrank;
            p++;
            for (; p < d_nelem && ((d_i64[d_spb + tmp_i32[idxs1b + p]] / summedrank) % dimlen == oldacciidx1 && d_i64[d_spb + tmp_i32[idxs1b + p]] % postsumrank == middleidx1); ++p) ;

            /* copy the p0,..p-1 elements */
            {
              int q, qEnd;
              for (q = (p0), qEnd = (p); q < qEnd; ++q)
              {
                int append0 = tmp_i32[idxs1b + q];
                int d_jptrb, d_jptrbEnd;
                for (d_jptrb = d_i32[d_ptrb + append0], d_jptrbEnd = d_i32[d_ptrb + 1 + append0]; d_jptrb < d_jptrbEnd; ++d_jptrb)
                {
                  r_i64[r_subb + onzix] = d_i64[d_subb + d_jptrb];
                  r_f64[r_cofb + onzix] = d_f64[d_cofb + d_jptrb];

                  if (rncodeatom > 0)
                  {
                    int j, jEnd;
                    for (j = (d_i32[d_codeptrb + d_jptrb]), jEnd = (d_i32[d_codeptrb + d_jptrb + 1]); j < jEnd; ++j)
                    {
                      r_i32[r_codeb + j_nzc] = d_i32[d_codeb + j];
                      r_f64[r_cconstb + j_nzc] = d_f64[d_cconstb + j];
                      ++j_nzc;
                    }
                    r_i32[r_codeptrb + onzix + 1] = j_nzc;
                  }
                  ++onzix;
                }
              }
            }

            r_i64[r_spb + optr] = oldacciidx1 * postsumrank + middleidx1;
            r_i32[r_ptrb + optr + 1] = onzix;
            ++optr;
          }

          // Releases the temporary position block used for a dense result.
          if (!isdomsparse)
            rs.Popi64(nncompr);
        }
        else /* non-sparse */
        {
          int sumdimlen = 1;
          {
            int i, iEnd;
            for (i = (0), iEnd = (Dim); i < iEnd; ++i)
              sumdimlen *= d_i32[d_shape_base + i];
          }
          int summedlen = d_i32[d_shape_base + Dim];
          int postsumrank = 1;
          {
            int i, iEnd;
            for (i = (Dim + 1), iEnd = (d_nd); i < iEnd; ++i)
              postsumrank *= d_i32[d_shape_base + i];
          }
          int summedrank = summedlen * postsumrank;
          int summedstride = postsumrank;

          int rshape = d_nd - 1;
          // A dense input gives a dense result with one element per combination of the non-summed
          // indices.
          int rnelem = sumdimlen * postsumrank;
          int rnnz = d_nnz;
          int rncodeatom = d_ncodeatom;
          bool have_sp_structure = false;

          rs.Alloc_expr(rshape, rnelem, rnnz, have_sp_structure, rncodeatom);

          int r_ptrb = rs.Ptr_base,
              r_subb = rs.Nidxs_base,
              r_cofb = rs.Cof_base,
              r_shapeb = rs.Shape_base,
              r_codeb = rs.Code_base,
              r_codeptrb = rs.Codeptr_base,
              r_cconstb = rs.Cconst_base;

          int[] r_i32 = rs.I32;
          long[] r_i64 = rs.I64;
          double[] r_f64 = rs.F64;

          {
            int i, iEnd;
            for (i = (0), iEnd = (Dim); i < iEnd; ++i)
              r_i32[r_shapeb + i] = d_i32[d_shape_base + i];
          }
          {
            int i, iEnd;
            for (i = (Dim + 1), iEnd = (d_nd); i < iEnd; ++i)
              r_i32[r_shapeb + i - 1] = d_i32[d_shape_base + i];
          }
          int elm = 0;
          int j = 0, j_nzc = 0;

          r_i32[r_ptrb + 0] = 0;
          if (rncodeatom > 0)
            r_i32[r_codeptrb + 0] = 0;

          {
            int predim_i, predim_iEnd;
            // Output elements are walked in row-major order of the result shape; for each, the
            // summed index runs over its full length and input element midx contributes its
            // nonzeros. Example: shape [2,3], Dim=1 gives summedrank 3 and stride 1, so output
            // element 0 gathers input elements 0, 1 and 2.
            for (predim_i = (0), predim_iEnd = (sumdimlen); predim_i < predim_iEnd; ++predim_i)
              for (int sumdim_i = (0), sumdim_iEnd = (postsumrank); sumdim_i < sumdim_iEnd; ++sumdim_i)
              {
                for (int ix_summed = (0), fromEnd = (summedlen); ix_summed < fromEnd; ++ix_summed)
                {
                  int midx = predim_i * summedrank + ix_summed * summedstride + sumdim_i;
                  {
                    int c, cEnd;
                    for (c = (d_i32[d_ptrb + midx]), cEnd = (d_i32[d_ptrb + midx + 1]); c < cEnd; ++c)
                    {
                      r_i64[r_subb + j] = d_i64[d_subb + c];
                      r_f64[r_cofb + j] = d_f64[d_cofb + c];

                      if (rncodeatom > 0)
                      {
                        {
                          int k, kEnd;
                          for (k = (d_i32[d_codeptrb + c]), kEnd = (d_i32[d_codeptrb + c + 1]); k < kEnd; ++k)
                          {
                            r_i32[r_codeb + j_nzc] = d_i32[d_codeb + k];
                            r_f64[r_cconstb + j_nzc] = d_f64[d_cconstb + k];
                            ++j_nzc;
                          }
                          r_i32[r_codeptrb + j + 1] = j_nzc;
                        }
                      }
                      ++j;
                    }
                  }
                }
                // An output element's pointer is closed only after all of its summed inputs are
                // copied.
                r_i32[r_ptrb + elm + 1] = j;
                ++elm;
              }
          }
        }

        // Empties xs, dropping the scratch arrays taken above.
        xs.Clear();
      }

      /// <summary>
      /// Removes entry dim from the shape; for example, [2,3,4] with dim 1 gives [2,4].
      /// </summary>
      static int[] ComputeShape(int dim, int[] shape)
      {
        int[] retshape = new int[shape.Length - 1];
        {
          int i, iEnd;
          for (i = (0), iEnd = (dim); i < iEnd; ++i)
            retshape[i] = shape[i];
        }
        {
          int i, iEnd;
          for (i = (dim + 1), iEnd = (shape.Length); i < iEnd; ++i)
            retshape[i - 1] = shape[i];
        }
        return retshape;
      }

      // ExprSumReduce

      public override Boolean Compress_when_caching() { return true; }

      public override String ToString()
      { return new evnerel.fusion.Utils.StringBuffer().A("ExprSumReduce(").A(this.Dim).A(",").A(this.Expr.ToString()).A(")").ToString(); }
    }
  }
}
