/*
 * Builds the scalar inner product of an expression with a parameter of the same shape. The
 * expression is evaluated onto ws, and the parameter's nonzero linear indexes and parameter
 * indexes are copied into scratch on xs. Every expression term at a position where the parameter
 * is nonzero is then copied into the single result element on rs. A counting pass sizes the
 * result, and a filling pass must visit exactly the same terms.
 */
namespace evnerel
{
  namespace fusion
  {
    /// <summary>
    /// Dot product with a parameter. The expression and parameter need to have the same shape.
    /// </summary>
    public sealed class ExprDotParam : BaseExpression
    {
      Expression E;
      Parameter P;

      /// <summary>
      /// The result shape is the empty array, so the expression is a scalar. Construction fails
      /// when the dimension counts or any single extent differ; for example, 2x3 against 3x2 fails
      /// at the first extent.
      /// </summary>
      public ExprDotParam(Parameter p, Expression e) : base(BaseExpression.ModelFrom(p.GetModel(), e), new int[0])
      {
        P = p;
        E = e;
        if (p.GetND() != e.GetND())
          throw new DimensionError("Mismatching operand dimensions");
        for (int i = 0, sz = p.GetND(); i < sz; ++i)
          if (p.GetDim(i) != e.GetDim(i)) throw new DimensionError("Mismatching operand dimensions");
      }

      public override void Eval(
          WorkStack rs, /// Workstack 1
          WorkStack ws, /// Workstack 2
          WorkStack xs, /// Workspace stack
          bool cache_eval)
      {
        // E is evaluated with rs and ws passed in swapped order. After Pop_expr, the ws fields
        // read below describe E's result: Ptr_base holds nelem+1 term offsets, and when Hassp is
        // set, Sp_base holds each stored element's linear index.
        E.Recursive_eval(ws, rs, xs, cache_eval);
        ws.Pop_expr();

        int[]    ws_i32 = ws.I32;
        long[]   ws_i64 = ws.I64;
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

        // COMPUTE sub indices of A corresponding to a block chunk.

        int num = P.GetNumNonzero();
        // subs[osubs..osubs+num) receives the parameter's nonzero linear indexes, and
        // idx[oidx..oidx+num) receives the matching parameter indexes; both are read by the same
        // position i below.
        int osubs = xs.Alloci64(num);
        P.GetSp(xs.I64, osubs);

        int oidx = xs.Alloci32(P.GetNumNonzero());
        int[] idx = xs.I32;
        P.GetAllIndexes(idx, oidx);
        long[] subs = xs.I64;

        /*
         * Pre-calculate expression list length and
         * NNZ
         */
        int tcount=0, ccount=0, nzcount=1;
        // tcount counts the copied terms and ccount the code entries they need: 3 per term, or 4
        // per term plus the term's own code length when E carries code atoms. nzcount stays 1
        // because the scalar has one element.
        if (ws_hassp)
        {
          // Merge of two ascending index lists, where only indexes present in both contribute.
          // Example: E stores {0,1,3,4} and P is nonzero at {1,4}; if element 1 holds 2 terms and
          // element 4 holds 1, then tcount is 3 and, without code atoms, ccount is 9.
          for (int i = 0, j = 0; j < ws_nelem && i < num;)
            if (ws_i64[ws_sp_base + j] < subs[osubs + i]) { ++j; }
            else if (ws_i64[ws_sp_base + j] > subs[osubs + i]) { ++i; }
            else
            {
              int ul = ws_i32[ws_ptr_base + j + 1] - ws_i32[ws_ptr_base + j];
              tcount += ul;
              ccount += ws_ncodeatom > 0 ?
                ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + j + 1]] - ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + j]] + 4 * ul : 3 * ul;
              ++i; ++j;
            }
        }
        else
        {
          // With E dense, a parameter linear index is also E's element number, so it indexes
          // Ptr_base directly.
          for (int i = 0; i < num; ++i)
            tcount += ws_i32[ws_ptr_base + subs[osubs + i] + 1] -
              ws_i32[ws_ptr_base + subs[osubs + i]];
          if (ws_ncodeatom > 0)
            for (int i = 0; i < num; ++i)
              ccount += ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + subs[osubs + i] + 1]] -
              ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + subs[osubs + i]]] +
              4 * (ws_i32[ws_ptr_base + subs[osubs + i] + 1] - ws_i32[ws_ptr_base + subs[osubs + i]]);
          else
            for (int i = 0; i < num; ++i)
              ccount += 3 * (ws_i32[ws_ptr_base + subs[osubs + i] + 1] - ws_i32[ws_ptr_base + subs[osubs + i]]);
        }


        int shape_dim = 0;
        // Reserves a rank-0 result with one element and tcount terms, keeping no sparsity pattern.
        rs.Alloc_expr(shape_dim, nzcount, tcount, false, ccount);
        int rs_ptr = rs.Ptr_base;
        int rs_nidxs = rs.Nidxs_base;
        int rs_cof = rs.Cof_base;
        int rs_shape = rs.Shape_base;
        int rs_codeptr = rs.Codeptr_base; int rs_code = rs.Code_base;
        int rs_cconst = rs.Cconst_base;

        long[] rs_i64 = rs.I64;
        double[] rs_f64 = rs.F64;
        int[] rs_i32 = rs.I32;

        rs_i32[rs_ptr] = 0;
        rs_i32[rs_ptr + 1] = tcount;
        // codeptr is written only when code storage was reserved; when ccount is zero there are no
        // terms.
        if (ccount > 0) rs_i32[rs_codeptr] = 0;

        int ilist = 0;
        int jlist = 0;
        int icode = 0;
        if (ws_hassp)
        {
          for (int i = 0, j = 0; j < ws_nelem && i < num; )
            if (ws_i64[ws_sp_base + j] < subs[osubs + i]) ++j;
            else if (ws_i64[ws_sp_base + j] > subs[osubs + i]) ++i;
            else
            {
              // Each term keeps its variable index, but its coefficient is set to 0. Its value
              // goes into code: entry 2 holding E's coefficient, E's own code closed by entry 3
              // when present, entry 1 holding the parameter index, then entry 5. codeptr[ilist+1]
              // marks where the term's code ends.
              for (int k = ws_i32[ws_ptr_base + j], sz = ws_i32[ws_ptr_base + j + 1]; k < sz; ++k)
              {
                rs_i64[rs_nidxs + ilist] = ws_i64[ws_nidxs_base + k];
                rs_f64[rs_cof + ilist] = 0;
                rs_i32[rs_code + icode] = 2;
                rs_f64[rs_cconst + icode] = ws_f64[ws_cof_base + k];
                ++icode;
                if (ws_ncodeatom > 0)
                {
                  for (int l=ws_i32[ws_codeptr_base + k], sz1 = ws_i32[ws_codeptr_base + k+1]; l < sz1; ++l)
                  {
                    rs_i32[rs_code + icode] = ws_i32[ws_code_base + l];
                    rs_f64[rs_cconst + icode] = ws_f64[ws_cconst_base + l];
                    ++icode;
                  }
                  rs_i32[rs_code + icode] = 3;
                  ++icode;
                }
                rs_i32[rs_code + icode] = 1;
                rs_f64[rs_cconst + icode] = idx[oidx + i];
                ++icode;
                rs_i32[rs_code + icode] = 5;
                ++icode;
                rs_i32[rs_codeptr + ilist+1] = icode;
                ++ilist;
              }
              ++i; ++j;
            }
          // The single element makes jlist end at 1. The checks confirm that this pass wrote
          // exactly what the counting pass reserved.
          ++jlist;
          if (jlist != nzcount)
            throw new UnexpectedError("Internal: broken elmi");
          if (ilist != tcount)
            throw new UnexpectedError("Internal: broken nzi");
          if (icode != ccount)
            throw new UnexpectedError("Internal: broken codei");
        }
        else
        {
          for (int i = 0; i < num; ++i)
          {
            long k = subs[osubs + i];
            for (int j = ws_i32[ws_ptr_base + k], sz = ws_i32[ws_ptr_base + k + 1]; j < sz; ++j)
            {
              rs_i64[rs_nidxs + ilist] = ws_i64[ws_nidxs_base + j];
              rs_f64[rs_cof + ilist] = 0;
              rs_i32[rs_code + icode] = 2;
              rs_f64[rs_cconst + icode] = ws_f64[ws_cof_base + j];
              ++icode;
              if (ws_ncodeatom > 0)
              {
                for (int l = ws_i32[ws_codeptr_base + j], sz1 = ws_i32[ws_codeptr_base + j + 1];
                     l < sz1; ++l)
                {
                  rs_i32[rs_code + icode] = ws_i32[ws_code_base + l];
                  rs_f64[rs_cconst + icode] = ws_f64[ws_cconst_base + l];
                  ++icode;
                }
                rs_i32[rs_code + icode] = 3;
                ++icode;
              }
              rs_i32[rs_code + icode] = 1;
              rs_f64[rs_cconst + icode] = idx[oidx + i];
              ++icode;
              rs_i32[rs_code + icode] = 5;
              ++icode;
              rs_i32[rs_codeptr + ilist + 1] = icode;
              ++ilist;
            }
          }
          // Same consistency checks as the sparse path; the element count is one by construction.
          if (ilist != tcount) throw new UnexpectedError("Internal: invalid nzi");
          if (icode != ccount) throw new UnexpectedError("Internal: invalid codei");
        }

        // Releases the scratch holding subs and idx after their last read.
        xs.Clear();
      }

      /* =========================================================
       * toString()
       *
       */
      public override string ToString()
      {
        return new System.Text.StringBuilder().Append("ExprDotParam(")
          .Append(P.ToString())
          .Append(",")
          .Append(E.ToString())
          .Append(")")
          .ToString();
      }
    }
  }
}
