/*
 * Builds the elementwise product of a parameter and an expression of the same shape. The result
 * keeps E's shape and has one element at each linear index where the parameter is nonzero and E
 * has an element. E is evaluated onto ws, and the parameter's nonzero indexes and parameter
 * indexes are copied to xs. A counting pass sizes the result on rs before a filling pass copies
 * E's terms, moving their coefficients into code that also refers to the parameter index.
 */
namespace evnerel
{
  namespace fusion
  {
    /// <summary>
    /// Elementwise multiplication of a parameter with an expression. The parameter and the expression need to have the same shapes.
    /// </summary>
    public sealed class ExprMulParamElem : BaseExpression
    {
      Expression E; /// Expression
      Parameter  P; /// Parameter

      /// <summary>
      /// The result takes E's shape. Construction fails when the dimension counts or any extent
      /// differ.
      /// </summary>
      public ExprMulParamElem(Parameter p, Expression e) : base(BaseExpression.ModelFrom(p.GetModel(), e), e.GetShape())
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
        // E is evaluated with rs and ws swapped; after Pop_expr, the ws fields below describe E's
        // result.
        E.Recursive_eval(ws, rs, xs, cache_eval);
        ws.Pop_expr();

        int[] ws_i32  =    ws.I32;
        long[] ws_i64 =    ws.I64;
        double[] ws_f64  = ws.F64;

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
        // subs and idx hold the parameter's nonzero linear indexes and parameter indexes, read by
        // the same position i.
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
        int tcount=0, ccount=0, nzcount=0;
        // Here nzcount counts result elements. With E sparse, the merge counts shared indexes: if
        // E stores {0,2,5} and P is nonzero at {2,3,5}, then 2 and 5 match and nzcount is 2.
        if (ws_hassp)
        {
          for (int i = 0, j = 0; j < ws_nelem && i < num;)
            if (ws_i64[ws_sp_base + j] < subs[osubs + i]) { ++j; }
            else if (ws_i64[ws_sp_base + j] > subs[osubs + i]) { ++i; }
            else
            {
              int ul = ws_i32[ws_ptr_base + j + 1] - ws_i32[ws_ptr_base + j];
              tcount += ul;
              ccount += ws_ncodeatom > 0 ?
                ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + j + 1]] - ws_i32[ws_codeptr_base + ws_i32[ws_ptr_base + j]] + 4 * ul : 3 * ul;
              ++nzcount;
              ++i; ++j;
            }
        }
        else
        {
          // With E dense, every parameter nonzero names an existing E element, so each becomes a
          // result element, even one with no terms.
          nzcount = num;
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

        // shape_num is the element count of E's shape, computed in long; for example, 4x5 gives
        // 20. The result keeps a sparsity pattern only when nzcount is below it.
        long shape_num = 1;
        for (int i = 0, sz = ws_nd; i < sz; ++i)
          shape_num *= ws_i32[ws_shape_base + i];

        int shape_dim = ws_nd;
        rs.Alloc_expr(shape_dim, nzcount, tcount, nzcount < shape_num, ccount);

        int rs_ptr = rs.Ptr_base;
        int rs_nidxs = rs.Nidxs_base;
        // When the result is full, indexes are still written, into a temporary block from Alloci64
        // that the Popi64 at the end removes.
        int rs_sp = (nzcount < shape_num) ? rs.Sp_base : rs.Alloci64(nzcount);
        int rs_cof = rs.Cof_base;
        bool rs_hassp = rs.Hassp;
        int rs_shape = rs.Shape_base;
        int rs_codeptr = rs.Codeptr_base; int rs_code = rs.Code_base;
        int rs_cconst = rs.Cconst_base;


        long[]   rs_i64 = rs.I64;
        double[] rs_f64 = rs.F64;
        int[]    rs_i32 = rs.I32;

        // Copies E's extents as the result's shape.
        for (int i = 0, sz = shape_dim; i < sz; ++i) rs_i32[rs_shape + i] = ws_i32[ws_shape_base + i];

        rs_i32[rs_ptr] = 0;
        if (ccount>0) rs_i32[rs_codeptr] = 0;

        int ilist = 0;
        int jlist = 0;
        int icode = 0;
        if (ws_hassp)
        {
          for (int i = 0, j = 0; j < ws_nelem && i < num;)
            if (ws_i64[ws_sp_base + j] < subs[osubs + i]) { ++j; }
            else if (ws_i64[ws_sp_base + j] > subs[osubs + i]) { ++i; }
            else
            {
              // Each term keeps its variable index with coefficient 0. Its code is entry 2 with
              // E's coefficient, E's own code and entry 3 when present, entry 1 with the parameter
              // index at position i, then entry 5.
              for (int k = ws_i32[ws_ptr_base + j], sz = ws_i32[ws_ptr_base + j + 1];
                   k < sz; ++k)
              {
                rs_i64[rs_nidxs + ilist] = ws_i64[ws_nidxs_base + k];
                rs_f64[rs_cof + ilist] = 0;
                rs_i32[rs_code + icode] = 2;
                rs_f64[rs_cconst + icode] = ws_f64[ws_cof_base + k];
                ++icode;
                if (ws_ncodeatom > 0)
                {
                  for (int l = ws_i32[ws_codeptr_base + k], sz1 = ws_i32[ws_codeptr_base + k + 1];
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
              // The element keeps the shared linear index, and ptr[jlist+1] closes its term range.
              rs_i64[rs_sp + jlist] = subs[osubs + i];
              rs_i32[rs_ptr + jlist + 1] = ilist;
              ++i; ++j;
              ++jlist;
            }
          // These checks confirm that the filling pass matched the sizes the counting pass
          // reserved.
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
            long sub = subs[osubs+i];
            // sub is both the parameter's linear index and E's element number.
            for (int j = ws_i32[ws_ptr_base + sub], sz = ws_i32[ws_ptr_base + subs[osubs+i]+1];
                 j < sz; ++j)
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
            rs_i64[rs_sp + jlist] = sub;
            rs_i32[rs_ptr + jlist + 1]   = ilist;
            ++jlist;
          }
          // Elements and terms follow from visiting each parameter nonzero once, so only the code
          // length is compared.
          if (ccount != icode) throw new UnexpectedError("Internal! Invalid code list result");
        }
        // Removes the temporary index block when the result is full, then releases the xs scratch.
        if (!rs_hassp) rs.Popi64(nzcount);
        xs.Clear();
      }

      /* =========================================================
       * toString()
       *
       */
      public override string ToString()
      {
        return new System.Text.StringBuilder().Append("ExprMulParamElem(")
          .Append(P.ToString())
          .Append(",")
          .Append(E.ToString())
          .Append(")")
          .ToString();
      }
    }
  }
}
