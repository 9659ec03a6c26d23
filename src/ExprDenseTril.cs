/*
 * Restricts an expression to the lower triangle of two equal-length dimensions, keeping only
 * elements whose index along Dim0 is at least their index along Dim1, whichever of the two dims is
 * larger. Eval evaluates the child onto ws and views its shape as five factors: before, first
 * symmetric dim, between, second symmetric dim, after. A first pass counts the nonzeros and code
 * atoms of kept elements so rs can be allocated. A second pass writes the triangle's linear
 * positions as a sparsity pattern and copies the matching nonzeros. The result always has sparsity
 * structure and the child's full shape.
 */
using System;

namespace evnerel
{
  namespace fusion
  {
    public class ExprDenseTril : BaseExpression
    {
      /// <summary>
      /// The two symmetric dimensions; checked in the public constructor and again in Eval against
      /// the evaluated shape.
      /// </summary>
      int Dim1, Dim0;
      private readonly Expression Expr;

      /// <summary>
      /// The extra int only separates this unchecked constructor from the public one, which chains
      /// to it and then validates.
      /// </summary>
      private ExprDenseTril(int dim0, int dim1, Expression expr, int unchecked_)
      : base(expr.GetModel(), expr.GetShape())
      {
        Expr = expr;
        Dim0 = dim0;
        Dim1 = dim1;
      }

      public ExprDenseTril(int dim0_, int dim1_, Expression expr)
      : this(dim0_, dim1_, expr, 1)
      {
        int[] inshape = expr.GetShape();
        // Rejects equal or out-of-range dimensions and dimensions whose lengths differ.
        if (Dim0 == Dim1 || Dim0 < 0 || Dim0 >= inshape.Length || Dim1 < 0 || Dim1 >= inshape.Length || inshape[Dim0] != inshape[Dim1])
          throw new DimensionError("Invalid dimension definitions");
      }

      // ExprDenseTril
      public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, Boolean cache_eval)
      {
        Expr.Recursive_eval(ws, rs, xs, cache_eval);
        ws.Pop_expr();

        int d_nd = ws.Nd;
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

        int tmp_nd = 5;
        // pre0_dim is the lower and mid_dim the higher symmetric dim; lowtri records whether Dim0
        // is the lower one, which selects the loop bounds and comparisons below.
        int pre0_dim = Dim0 < Dim1 ? Dim0 : Dim1;
        int mid_dim = Dim0 > Dim1 ? Dim0 : Dim1;
        bool lowtri = (Dim0 < Dim1);
        // Checked again against the evaluated shape, which is what all the index arithmetic below
        // uses.
        if (Dim0 == Dim1 || Dim0 < 0 || Dim0 >= d_nd || Dim1 < 0 || Dim1 >= d_nd)
          throw new DimensionError("Invalid symmetry dimensions");
        if (d_i32[d_shape_base + Dim0] != d_i32[d_shape_base + Dim1])
          throw new DimensionError("Not symmetric in given dimensions");

        int tmpd = 0;

        int[] tmpdims = new int[tmp_nd > 0 ? tmp_nd : 0];
        {
          for (int i = 0; i < tmp_nd; ++i)
            tmpdims[tmpd++] = 1;
        }
        {
          // tmpdims collapses the shape into five factors. Example: shape [2,3,4,3,5] with Dim0=1,
          // Dim1=3 gives [2,3,4,3,5]; shape [3,3] with Dim0=0, Dim1=1 gives [1,3,1,3,1].
          int i, iEnd;
          for (i = (0), iEnd = (pre0_dim); i < iEnd; ++i)
            tmpdims[0] *= d_i32[d_shape_base + i];
        }
        tmpdims[1] = d_i32[d_shape_base + Dim0];
        {
          int i, iEnd;
          for (i = (pre0_dim + 1), iEnd = (mid_dim); i < iEnd; ++i)
            tmpdims[2] *= d_i32[d_shape_base + i];
        }
        tmpdims[3] = d_i32[d_shape_base + Dim1];
        {
          int i, iEnd;
          for (i = (mid_dim + 1), iEnd = (d_nd); i < iEnd; ++i)
            tmpdims[4] *= d_i32[d_shape_base + i];
        }

        // Row-major strides of the five-factor view; for [1,3,1,3,1] they are [9,3,3,1,1], so
        // element (i,j) of a 3x3 matrix sits at 3i+j.
        int[] tmpstr = new int[tmp_nd];
        tmpstr[4] = 1;
        {
          int i, iEnd;
          for (i = (1), iEnd = (tmp_nd); i < iEnd; ++i)
            tmpstr[tmp_nd - i - 1] = tmpstr[tmp_nd - i] * tmpdims[tmp_nd - i];
        }

        int ix_src_work = 0;
        // Kept element count: n(n+1)/2 per combination of the other three factors, e.g. 6 for n=3.
        int ellen = tmpdims[0] * tmpdims[2] * tmpdims[4] * (tmpdims[1] * (tmpdims[1] + 1) / 2);
        int oldcellen = 0;
        if (d_hasspstruct)
        {
          int dimprodstr2 = tmpdims[1];
          if (lowtri)
          {
            for (int ix = 0, ixEnd = (d_nelem); ix < ixEnd; ++ix)
            {
              // For a sparse child, each element's two symmetric indices are decoded from its
              // linear position and tested. ix_src_work sums the kept nonzeros. oldcellen sums
              // their code atoms, read from the code pointers at the element's first and
              // one-past-last nonzero.
              long dimjix = ((d_i64[d_spb + ix] / tmpstr[1]) % dimprodstr2);
              long dimkix = ((d_i64[d_spb + ix] / tmpstr[3]) % dimprodstr2);
              // Lower-dim index at least the higher-dim index; with lowtri the lower dim is Dim0,
              // so this keeps Dim0 >= Dim1.
              if (dimjix >= dimkix)
              {
                ix_src_work += d_i32[d_ptrb + ix + 1] - d_i32[d_ptrb + ix];
                if (d_ncodeatom > 0)
                  oldcellen += d_i32[d_codeptrb + d_i32[d_ptrb + ix + 1]] - d_i32[d_codeptrb + d_i32[d_ptrb + ix]];
              }
            }
          }
          else
          {
            for (int ix = 0, ixEnd = (d_nelem); ix < ixEnd; ++ix)
            {
              long dimjix = ((d_i64[d_spb + ix] / tmpstr[1]) % tmpdims[1]);
              long dimkix = ((d_i64[d_spb + ix] / tmpstr[3]) % tmpdims[3]);
              // Here the lower dim is Dim1, so this again keeps elements whose Dim0 index is at
              // least their Dim1 index.
              if (dimjix <= dimkix)
              {
                ix_src_work += d_i32[d_ptrb + ix + 1] - d_i32[d_ptrb + ix];
                if (d_ncodeatom > 0)
                  oldcellen += d_i32[d_codeptrb + d_i32[d_ptrb + ix + 1]] - d_i32[d_codeptrb + d_i32[d_ptrb + ix]];
              }
            }
          }
        }
        else
        {
          if (lowtri)
          {
            // A dense child stores element k at pointer slot k, so kept elements are enumerated
            // directly; dim3 stops at predim1, which gives the lower triangle.
            for (int predim0 = 0, predim0End = (tmpdims[0]); predim0 < predim0End; ++predim0)
              for (int predim1 = 0, predim1End = (tmpdims[1]); predim1 < predim1End; ++predim1)
                for (int predim2 = 0, predim2End = (tmpdims[2]); predim2 < predim2End; ++predim2)
                  for (int dim3 = 0, fromEnd = (predim1 + 1); dim3 < fromEnd; ++dim3)
                    for (int dim4 = 0, from4End = (tmpdims[4]); dim4 < from4End; ++dim4)
                    {
                      int midx = predim0 * tmpstr[0] + predim1 * tmpstr[1] + predim2 * tmpstr[2] + dim3 * tmpstr[3] + dim4 * tmpstr[4];
                      ix_src_work += d_i32[d_ptrb + midx + 1] - d_i32[d_ptrb + midx];
                      if (d_ncodeatom > 0)
                        oldcellen += d_i32[d_codeptrb + d_i32[d_ptrb + midx + 1]] - d_i32[d_codeptrb + d_i32[d_ptrb + midx]];
                    }
          }
          else
          {
            // dim3 starts at predim1, so the index in the higher dim, Dim0 here, is at least that
            // in the lower dim, Dim1.
            for (int predim0 = 0, predim0End = (tmpdims[0]); predim0 < predim0End; ++predim0)
              for (int predim1 = 0, predim1End = (tmpdims[1]); predim1 < predim1End; ++predim1)
                for (int predim2 = 0, predim2End = (tmpdims[2]); predim2 < predim2End; ++predim2)
                  for (int dim3 = predim1, from3End = (tmpdims[3]); dim3 < from3End; ++dim3)
                    for (int dim4 = 0, from4End = (tmpdims[4]); dim4 < from4End; ++dim4)
                    {
                      int midx = predim0 * tmpstr[0] + predim1 * tmpstr[1] + predim2 * tmpstr[2] + dim3 * tmpstr[3] + dim4 * tmpstr[4];
                      ix_src_work += d_i32[d_ptrb + midx + 1] - d_i32[d_ptrb + midx];
                      if (d_ncodeatom > 0)
                        oldcellen += d_i32[d_codeptrb + d_i32[d_ptrb + midx + 1]] - d_i32[d_codeptrb + d_i32[d_ptrb + midx]];
                    }
          }
        }
        {
          int blocklen = tmpdims[0] * tmpdims[2] * tmpdims[4] * tmpdims[1] * (tmpdims[1] + 1) / 2;
          int tmpnelem = ellen;
          int tmpnnz = ix_src_work;
          int tmpcelen = oldcellen;
          // Allocated with sparsity structure and the first pass's counts; tmpcelen is zero when
          // no kept nonzero has code atoms, and then no code arrays are written.
          rs.Alloc_expr(d_nd, tmpnelem, tmpnnz, true, tmpcelen);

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

          r_i32[r_ptrb + 0] = 0;
          if (tmpcelen > 0)
            r_i32[r_codeptrb + 0] = 0;

          for (int i = (0), iEnd = (d_nd); i < iEnd; ++i)
            r_i32[r_shapeb + i] = d_i32[d_shape_base + i];

          if (lowtri)
          {
            int cidx = 0;
            for (int predim0 = 0, predim0End = (tmpdims[0]); predim0 < predim0End; ++predim0)
              for (int dim1 = 0, dim1End = (tmpdims[1]); dim1 < dim1End; ++dim1)
                for (int predim2 = 0, predim2End = (tmpdims[2]); predim2 < predim2End; ++predim2)
                  for (int dim3 = 0, dim3End = (dim1 + 1); dim3 < dim3End; ++dim3)
                    for (int dim4 = 0, dim4End = (tmpdims[4]); dim4 < dim4End; ++dim4)
                    {
                      // Triangle positions are listed in row-major order of the five-factor view
                      // and so are strictly increasing, which the merge below relies on; for a 3x3
                      // matrix with lowtri they are 0,3,4,6,7,8.
                      r_i64[r_spb + cidx] = predim0 * tmpstr[0] + dim1 * tmpstr[1] + predim2 * tmpstr[2] + dim3 * tmpstr[3] + dim4 * tmpstr[4];
                      ++cidx;
                    }
            // The enumeration must agree with the closed-form count ellen.
            if (cidx != tmpnelem)
              throw new UnexpectedError("Internal: Invalid nelem");
          }
          else
          {
            int cidx = 0;
            for (int predim0 = 0, predim0End = (tmpdims[0]); predim0 < predim0End; ++predim0)
              for (int dim1 = 0, dim1End = (tmpdims[1]); dim1 < dim1End; ++dim1)
                for (int predim2 = 0, predim2End = (tmpdims[2]); predim2 < predim2End; ++predim2)
                  for (int dim3 = dim1, dim3End = (tmpdims[3]); dim3 < dim3End; ++dim3)
                    for (int dim4 = 0, dim4End = (tmpdims[4]); dim4 < dim4End; ++dim4)
                    {
                      r_i64[r_spb + cidx] = predim0 * tmpstr[0] + dim1 * tmpstr[1] + predim2 * tmpstr[2] + dim3 * tmpstr[3] + dim4 * tmpstr[4];
                      ++cidx;
                    }
            if (cidx != tmpnelem)
              throw new UnexpectedError("Internal: Invalid nelem");
          }

          int onzix = 0, j_nzc = 0;
          if (d_hasspstruct)
          {
            int src = 0, dst = 0;
            // Merges two increasing position lists. A source position below the next destination
            // lies outside the triangle and is skipped. A destination position below the next
            // source is absent in the child and gets an empty range. Equal positions copy that
            // element's nonzeros and atoms. The child's sparsity positions must be increasing.
            while (src < d_nelem && dst < blocklen)
            {
              long srcidx = d_i64[d_spb + src];
              long dstidx = r_i64[r_spb + dst];
              if (srcidx < dstidx)
              {
                ++src;
              }
              else if (srcidx > dstidx)
              {
                r_i32[r_ptrb + 1 + dst] = onzix;
                ++dst;
              }
              else /* srcidx == dstidx */
              {
                for (int i = (d_i32[d_ptrb + src]), i1 = (d_i32[d_ptrb + 1 + src]); i < i1; ++i)
                {
                  r_i64[r_subb + onzix] = d_i64[d_subb + i];
                  r_f64[r_cofb + onzix] = d_f64[d_cofb + i];
                  if (tmpcelen > 0)
                  {
                    for (int j = (d_i32[d_codeptrb + i]), j1 = (d_i32[d_codeptrb + i + 1]); j < j1; ++j)
                    {
                      r_i32[r_codeb + j_nzc] = d_i32[d_codeb + j];
                      r_f64[r_cconstb + j_nzc] = d_f64[d_cconstb + j];
                      ++j_nzc;
                    }
                    // Each copied nonzero's code pointer marks the end of its atoms in the result.
                    r_i32[r_codeptrb + onzix + 1] = j_nzc;
                  }
                  ++onzix;
                }
                r_i32[r_ptrb + 1 + dst] = onzix;
                ++src;
                ++dst;
              }
            }
            // Triangle positions past the last source element get empty ranges.
            for (; dst < blocklen; ++dst)
              r_i32[r_ptrb + 1 + dst] = onzix;
          }
          else
          {
            for (int dst = 0; dst < blocklen; ++dst)
            {
              long srcidx = r_i64[r_spb + dst];
              // Each triangle position indexes the dense child's pointer array directly.
              for (int i = d_i32[(int)(d_ptrb + srcidx)], i1 = d_i32[(int)(d_ptrb + srcidx + 1)]; i < i1; ++i)
              {
                r_i64[r_subb + onzix] = d_i64[d_subb + i];
                r_f64[r_cofb + onzix] = d_f64[d_cofb + i];
                if (tmpcelen > 0)
                {
                  for (int j = (d_i32[d_codeptrb + i]), j1 = (d_i32[d_codeptrb + i + 1]); j < j1; ++j)
                  {
                    r_i32[r_codeb + j_nzc] = d_i32[d_codeb + j];
                    r_f64[r_cconstb + j_nzc] = d_f64[d_cconstb + j];
                    ++j_nzc;
                  }
                  r_i32[r_codeptrb + onzix + 1] = j_nzc;
                }
                ++onzix;
              }
              r_i32[r_ptrb + 1 + dst] = onzix;
            }
          }

          // The copy must reproduce exactly the nonzero count used for allocation.
          if (onzix != tmpnnz)
            throw new UnexpectedError("Internal: Invalid nnz");
        }
      }

      public override String ToString()
      { return new evnerel.fusion.Utils.StringBuffer().A("ExprDenseTril(symdim=(").A(this.Dim0).A(",").A(this.Dim1).A("),").A(this.Expr.ToString()).A(")").ToString(); }
    }
  }
}
