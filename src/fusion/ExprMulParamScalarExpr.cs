/*
 * Multiplies a parameter by a scalar expression, so each nonzero of P becomes a result element
 * holding a copy of every term of E. Eval evaluates E onto ws and checks that it is scalar. It
 * then writes P's shape and sparsity onto rs. Each term's code is built from E's coefficient, E's
 * atoms and the parameter index of that element.
 */
using System;
using evnerel.fusion.Utils;


namespace evnerel.fusion
{
  /// <summary>
  /// Multiplies a parameter by the value of a scalar expression. 
  /// 
  /// 
  /// </summary>
  public sealed class ExprMulParamScalarExpr : BaseExpression
  {
    private Expression E;
    private Parameter P;
    public ExprMulParamScalarExpr(Parameter p, Expression e) : base(BaseExpression.ModelFrom (p.GetModel (), e), p.GetShape())
    {
      P = p;
      E = e;
      // Only E's dimension count is checked here; Eval checks the evaluated form again.
      if (e.GetND() != 0) throw new DimensionError("Invalid operand dimensions for multiplication");
    }



    public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
    {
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
      int sp = ws.Sp_base; 
      int nidxs = ws.Nidxs_base; 
      int cof = ws.Cof_base; 
      int cconst = ws.Cconst_base; 
      int codeptr = ws.Codeptr_base; 
      int code = ws.Code_base;
      if (nd != 0)
      {
        throw new DimensionError("Invalid operator shape for multiplication");
      }

      int md = P.GetND();
      int mNumElem = P.GetNumNonzero();
      // Each of P's nonzeros repeats E's numnz terms. Example: 3 nonzeros and 2 terms give mlen =
      // 6, and with 4 atoms in E the code needs 4*3 + 6*4 = 36 atoms.
      int mlen = numnz * P.GetNumNonzero();
      // The result is sparse exactly when P has fewer nonzeros than elements; P's own pattern then
      // becomes its sp.
      bool mhasSp = P.GetNumNonzero() < P.GetSize();
      int mNumCodeAtom = codeatomnum > 0 ? codeatomnum * mNumElem + mlen * 4 : mlen * 3;

      int iIndexesLen = xs.Alloci32(P.GetNumNonzero ());
      int[] i_indexes = xs.I32;
      P.GetAllIndexes (i_indexes, iIndexesLen);

      rs.Alloc_expr(md, mNumElem, mlen, mhasSp, mNumCodeAtom);
      long[] rs_i64  = rs.I64, rs_sp = rs.I64, rs_idxs = rs.I64;
      double[] rs_f64 = rs.F64, rs_cof = rs.F64, rs_cconst = rs.F64;
      int[] rs_i32 = rs.I32, rs_ptr = rs.I32, rs_shape = rs.I32, rs_code = rs.I32, rs_idxs_i32 = rs.I32;
      int _rs_ptr     = rs.Ptr_base, 
        _rs_nidxs   = rs.Nidxs_base, 
        _rs_sp      = rs.Sp_base, 
        _rs_cof     = rs.Cof_base; 
      bool rs_hassp = rs.Hassp;

      int _rs_shape   = rs.Shape_base,
       _rs_codeptr  = rs.Codeptr_base,
       _rs_code     = rs.Code_base,
       _rs_cconst   = rs.Cconst_base;



      for (int i = 0, e = mlen; i < e; ++i) rs_cof[_rs_cof + i] = (double)0;
      // setup ptr

      for (int i = 0, e = mNumElem + 1; i < e; ++i)
        rs_ptr[_rs_ptr + i] = i * numnz;

      // setup shape
      for (int i = 0, e = md; i < e; ++i)
        rs_shape[_rs_shape + i] = (int)P.GetDim(i);

      // setup ii
      if (rs_hassp) P.GetSp(rs_i64, _rs_sp);

      for (int i = 0, e = mlen; i < e; ++i) rs_i64[_rs_nidxs + i] = -((long)999);
      int t=0;


      // Term t of element j lands at j*numnz + t, which matches the ptr values i*numnz set above.
      for(int j=0,je=mNumElem;j<je;j++)
        for(int i=0,ie=numnz;i<ie;i++) 
          rs_idxs[_rs_nidxs+(t++)]=ws_idxs_i64[nidxs+i];

      if (mNumCodeAtom > 0) rs_code[_rs_codeptr] = 0;

      // Without code in E, each term needs 3 atoms; with code, E's atoms for term j are copied and
      // closed by opcode 3.
      if (codeatomnum == 0)
      {
        int codetop = 0;
        int ctc = 0;
        for (int i = 0, e = mNumElem; i < e; ++i)
          for (int j = 0, f = numnz; j < f; ++j)
          {
            rs_code[_rs_code + ctc] = 2;
            rs_cconst[_rs_cconst + ctc] = ws_cof[cof + j];
            ctc++;
            rs_code[_rs_code + ctc] = 1;
            // Element i uses the parameter index of P's i-th nonzero.
            rs_cconst[_rs_cconst + ctc] = i_indexes[iIndexesLen + i];
            ctc++;
            rs_code[_rs_code + (ctc++)] = 5;

            rs_code[_rs_codeptr + (1 + codetop++)] = ctc;
          }
      }
      else
      {
        int c = 0, ctc = 0;
        for (int i = 0, e = mNumElem; i < e; ++i)
          for (int j = 0, f = numnz; j < f; ++j)
          {
            rs_code[_rs_code + ctc] = 2;
            rs_cconst[_rs_cconst + ctc] = ws_cof[cof + j];
            ctc++;
            for (int k = (int)ws_codeptr[codeptr + j], kd = (int)ws_codeptr[codeptr + j + 1]; k < kd; ++k)
            {
              rs_code[_rs_code + ctc] = ws_code[code + k];
              rs_cconst[_rs_cconst + ctc] = ws_cconst[cconst + k];
              ctc++;
            }
            rs_code[_rs_code + (ctc++)] = 3;
            rs_code[_rs_code + ctc] = 1;
            rs_cconst[_rs_cconst + ctc] = i_indexes[iIndexesLen + i];
            ctc++;
            rs_code[_rs_code + (ctc++)] = 5;

            rs_code[_rs_codeptr + (c++) + 1] = ctc;
          }
      }
      // Frees i_indexes from xs.
      xs.Clear();


    }



    public override String ToString()
    {
      return new evnerel.fusion.Utils.StringBuffer().A("ExprMulParamScalarExpr(").A(P.ToString()).A(",").A(E.ToString()).A(")").ToString();
    }
  }
}
