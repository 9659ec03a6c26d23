/*
 * Turns the child expression's result into one with a dense domain. Eval evaluates the child onto
 * ws, pops it, and writes to rs a copy whose element array covers every position of the shape.
 * Shape, nonzero subscripts, coefficients and code atoms are carried over unchanged. A child
 * without sparsity structure keeps its pointer array as is. For a sparse child a new pointer array
 * is built in which positions it lacks hold empty ranges.
 */
using System;

namespace evnerel
{
  namespace fusion
  {
    public class ExprDense : BaseExpression
    {
      private readonly Expression Expr;

      public ExprDense(Expression expr)
      : base(expr.GetModel(), expr.GetShape())
      {
        Expr = expr;
      }

      // ExprDense
      public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, Boolean cache_eval)
      {
        // The child is evaluated with ws as its result stack and rs as its work stack, so its
        // output lands on ws; after the pop, its header fields and arrays are read from ws below.
        Expr.Recursive_eval(ws, rs, xs, cache_eval);
        ws.Pop_expr();

        int d_nd = ws.Nd, d_nnz = ws.Nnz, d_nelem = ws.Nelem, d_ncodeatom = ws.Ncodeatom;
        bool d_hasspstruct = ws.Hassp;

        int d_shapeb = ws.Shape_base,
            d_ptrb = ws.Ptr_base,
            d_subb = ws.Nidxs_base,
            d_cofb = ws.Cof_base,
            d_spb = ws.Sp_base,
            d_codeptrb = ws.Codeptr_base,
            d_codeb = ws.Code_base,
            d_cconstb = ws.Cconst_base;

        int[] d_i32 = ws.I32;
        long[] d_i64 = ws.I64;
        double[] d_f64 = ws.F64;

        int tmp_nelem = 1;
        if (d_hasspstruct)
        {
          bool ok = true;
          int i = 0;
          {
            int d_iEnd = (d_nd);
            for (; i < d_iEnd; ++i)
            {
              // The full element count is the product of the shape, e.g. shape [3,4] gives 12; the
              // division test catches int overflow, and a zero-length dimension is exempt from it
              // because it makes the product zero.
              int knew = tmp_nelem * d_i32[d_shapeb + i];
              ok = ok && (d_i32[d_shapeb + i] == 0 || ((knew / d_i32[d_shapeb + i]) == tmp_nelem));
              tmp_nelem = knew;
            }
          }

          if (!ok)
            throw new LengthError("The domain is too large");
        }
        else
          tmp_nelem = d_nelem;

        // Allocated without sparsity structure: tmp_nelem+1 pointer entries, but the same nnz and
        // code-atom count as the child.
        rs.Alloc_expr(d_nd, tmp_nelem, d_nnz, false, d_ncodeatom);

        int r_shapeb = rs.Shape_base,
            r_ptrb = rs.Ptr_base,
            r_subb = rs.Nidxs_base,
            r_cofb = rs.Cof_base,
            r_codeptrb = rs.Codeptr_base,
            r_codeb = rs.Code_base,
            r_cconstb = rs.Cconst_base;

        int[] r_i32 = rs.I32;
        long[] r_i64 = rs.I64;
        double[] r_f64 = rs.F64;

        {
          int i, iEnd;
          for (i = (0), iEnd = (d_nd); i < iEnd; ++i)
            r_i32[r_shapeb + i] = d_i32[d_shapeb + i];
        }
        {
          int i, iEnd;
          for (i = (0), iEnd = (d_nnz); i < iEnd; ++i)
            r_i64[r_subb + i] = d_i64[d_subb + i];
        }
        {
          int i, iEnd;
          for (i = (0), iEnd = (d_nnz); i < iEnd; ++i)
            r_f64[r_cofb + i] = d_f64[d_cofb + i];
        }

        if (d_ncodeatom > 0)
        {
          {
            int i, iEnd;
            // Code pointers have one entry per nonzero plus the leading zero, hence nnz+1.
            for (i = (0), iEnd = (d_nnz + 1); i < iEnd; ++i)
              r_i32[r_codeptrb + i] = d_i32[d_codeptrb + i];
          }
          {
            int i, iEnd;
            for (i = (0), iEnd = (d_ncodeatom); i < iEnd; ++i)
              r_i32[r_codeb + i] = d_i32[d_codeb + i];
          }
          {
            int i, iEnd;
            for (i = (0), iEnd = (d_ncodeatom); i < iEnd; ++i)
              r_f64[r_cconstb + i] = d_f64[d_cconstb + i];
          }
        }

        if (!d_hasspstruct)
        {
          {
            int i, iEnd;
            for (i = (0), iEnd = (tmp_nelem + 1); i < iEnd; ++i)
              r_i32[r_ptrb + i] = d_i32[d_ptrb + i];
          }
        }
        else
        {
          {
            int i, iEnd;
            for (i = (0), iEnd = (tmp_nelem + 1); i < iEnd; ++i)
              r_i32[r_ptrb + i] = 0;
          }
          {
            int i, iEnd;
            // Each sparse element's nonzero count goes to the slot after its linear position, and
            // the prefix sum below turns counts into offsets. Example: shape [2,2] with elements
            // at 1 and 3 holding 2 and 1 nonzeros gives [0,0,2,0,1], then [0,0,2,2,3]. Nonzeros
            // keep the child's order, so this matches only when sparsity positions are increasing.
            for (i = (0), iEnd = (d_nelem); i < iEnd; ++i)
              r_i32[(int)(r_ptrb + d_i64[d_spb + i] + 1)] = d_i32[d_ptrb + i + 1] - d_i32[d_ptrb + i];
          }
          {
            int i, iEnd;
            for (i = (0), iEnd = (tmp_nelem); i < iEnd; ++i)
              r_i32[r_ptrb + i + 1] += r_i32[r_ptrb + i];
          }
        }
      }

      public override String ToString()
      { return new evnerel.fusion.Utils.StringBuffer().A("ExprDense(").A(this.Expr.ToString()).A(")").ToString(); }
    }
  }
}
