/*
 * Multiplies every term of an expression by one scalar parameter and keeps the expression's shape,
 * sparsity and variable indices. Eval evaluates E onto ws and copies ptr, shape, variable indices
 * and sp to rs. It then zeroes each linear coefficient, moves that coefficient into the term's
 * code, and appends the parameter's index.
 */
using System;
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  /// <summary>
  /// Multiplies an expression by a scalar parameter value.
  /// 
  /// </summary>
  public sealed class ExprMulParamScalar : BaseExpression
  {
    private Expression E;
    private Parameter P;

    /// <summary>
    ///          Construct a new expression that multiplies a scalar parameter and an expression. The multiplications
    ///          are computed elementwise.
    /// </summary>
    /// <param name="p">A parameter validated to be a scalar.</param>
    /// <param name="e">An expression.</param>
    public ExprMulParamScalar(Parameter p, Expression e) : base(BaseExpression.ModelFrom (p.GetModel (), e), e.GetShape())
    {
      P = p;
      E = e;
      // Only a scalar parameter is accepted; Eval reads its single index once.
      if (p.GetND() != 0) 
        throw new DimensionError("Invalid operand dimensions for multiplication");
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
        ws_idxs_i64 = ws.I64, 
        ws_sp       = ws.I64;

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
      int md = nd;
      int mnumelem = numelem;
      int mnumnz = numnz;
      bool mhassp = hassp;
      // Each term needs opcodes 2, 1 and 5, plus opcode 3 and its own atoms when E has code.
      // Example: 2 terms with 5 atoms give 2*4 + 5 = 13.
      int mnumcodeatom =  codeatomnum == 0 ? numnz*3 : numnz*4 + codeatomnum;

      rs.Alloc_expr(md,mnumelem,mnumnz,mhassp,mnumcodeatom);
      long[]   rs_i64 = rs.I64; double[] rs_f64 = rs.F64, rs_cof = rs.F64, rs_cconst = rs.F64;  int[] rs_i32 = rs.I32, rs_ptr = rs.I32, rs_code = rs.I32;
      int _rs_ptr     = rs.Ptr_base, 
        _rs_nidxs   = rs.Nidxs_base, 
        _rs_sp      = rs.Sp_base, 
        _rs_cof     = rs.Cof_base; 
      bool rs_hassp   = rs.Hassp;

      int _rs_shape   = rs.Shape_base,
       _rs_codeptr  = rs.Codeptr_base,
       _rs_code     = rs.Code_base,
       _rs_cconst   = rs.Cconst_base;

      int idx = P.GetIndex(0);


      // Linear coefficients are zero, so each term's value comes only from its code.
      for (int i = 0, e = mnumnz; i < e; ++i)
        rs_cof[_rs_cof + i] = 0;

      // setup ptr

      for (int i = 0, e = mnumelem + 1; i < e; ++i)
        rs_ptr[_rs_ptr + i] = ws_ptr[ptr + i];

      // setup shape
      for (int i = 0, e = md; i < e; ++i)
        rs_i32[_rs_shape + i] = ws_shape[shape + i];

      // setup ii
      for (int i = 0, e = numnz; i < e; ++i)
        rs_i64[_rs_nidxs + i] = ws_idxs_i64[nidxs + i];

      // The result copies E's sparsity, so sp is copied only when E is sparse.
      if (rs_hassp)
        for (int i = 0, e = mnumelem; i < e; ++i)
          rs_i64[_rs_sp + i] = ws_sp[sp + i];


      // compute codeatom permutation
      int c = 0;
      // codeptr starts at 0, and entry i+1 marks the end of term i's atoms.
      if (mnumcodeatom > 0) rs_code[_rs_codeptr] = 0;

      for (int i = 0, e = numnz; i < e; ++i)
      {
        rs_code[_rs_code + c] = 2;
        rs_cconst[_rs_cconst + c] = ws_cof[cof + i];
        c++;
        // E's own atoms for term i sit between opcode 2 and opcode 3.
        if (codeatomnum > 0)
        {
          for (int k = (int)ws_codeptr[codeptr + i], kd = (int)ws_codeptr[codeptr + i + 1]; k < kd; ++k)
          {
            rs_code[_rs_code + c] = ws_code[code + k];
            rs_cconst[_rs_cconst + c] = ws_cconst[cconst + k];
            c++;
          }
          rs_code[_rs_code + (c++)] = 3;
        }


        rs_code[_rs_code + c] = 1;
        rs_cconst[_rs_cconst + c] = idx;
        c++;
        rs_code[_rs_code + (c++)] = 5;

        rs_code[_rs_codeptr + (i + 1)] = c;

      }

      // Leaves xs empty for the caller.
      xs.Clear();
    }

    public override String ToString()
    {
      return new evnerel.fusion.Utils.StringBuffer().A("ExprMulParamScalar(").A(P.ToString()).A(",").A(E.ToString()).A(")").ToString();
    }
  }
}
