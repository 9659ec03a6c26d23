/*
 * Sums an expression over its last Ndim dimensions. Positions are row-major, so all entries
 * sharing the same leading indices form one contiguous block of chunksize positions. Eval
 * therefore leaves the operand's terms, coefficients and code unchanged and only regroups the
 * element pointers, so that each output element spans the terms of one block. ComputeShape fixes
 * the reduced shape at construction.
 */
namespace evnerel.fusion
{
  /// <summary>
  /// Expression representing a sum over trailing dimensions.
  /// </summary>
  public sealed class ExprSumReduceEnd : BaseExpression
  {
    /// <summary>
    /// Number of summed dimensions.
    /// </summary>
    private int Ndim;
    private Expression Expr;

    /// <summary>
    /// Construct a summation expression. Sum the `ndim` last dimensions of `expr`.
    /// </summary>
    /// <param name="ndim">The number of dimensions summed; it must be smaller than the number of dimensions of `expr`.</param>
    /// <param name="expr">Expression to be summed.</param>
    public ExprSumReduceEnd(int ndim, Expression expr)
      : base(expr.GetModel(), ComputeShape(ndim, expr.GetShape()))
    {
      this.Expr = expr;
      this.Ndim = ndim;
    }

    // override eval
    public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
    {
      /* =============================
       * Evaluate operand
       * ============================= */
      this.Expr.Recursive_eval(ws, rs, xs, cache_eval);
      // The operand is evaluated onto ws with rs as its scratch. After the pop, its arrays are
      // read through ws's base offsets.
      ws.Pop_expr();

      int
        nd = ws.Nd,
        shape = ws.Shape_base, nelem = ws.Nelem, nnz = ws.Nnz, codeatoms = ws.Ncodeatom;
      bool hassp = ws.Hassp;
      int
        rp = ws.Ptr_base, rs_ = ws.Sp_base, ridxs = ws.Nidxs_base, rcof = ws.Cof_base, ri = ws.Code_base, rb = ws.Codeptr_base, rv = ws.Cconst_base;

      int[] Iop = ws.I32;
      long[] Lop = ws.I64;
      double[] Dop = ws.F64;

      // The size of the summation region
      long nchunk = 1;
      // Shape (2,3,4) with Ndim 1 gives nchunk 6 and chunksize 4.
      for (int i = 0, _end = nd - Ndim; i < _end; ++i) nchunk *= Iop[(int)(shape + i)];

      // The size of the region over which to sum
      long chunksize = 1;
      for (int i = nd - Ndim, _end = nd; i < _end; ++i) chunksize *= Iop[(int)(shape + i)];

      /* =============================
       * Evaluate node
       * ============================= */
      if (hassp)
      {
        int subnnz = 0;
        // Counts the nonempty blocks, assuming the sparsity indexes ascend. With chunksize 3,
        // indexes 1,2,4 fall in blocks 0 and 1, so subnnz is 2.
        if (nelem > 0)
        {
          int s = 0; long chunkend = -1;
          while (s < nelem)
          {
            ++subnnz;
            // chunkend is the end of the block holding the current index; index 4 with chunksize 3
            // gives 6.
            chunkend = ((long)(Lop[(int)(rs_ + s)] / chunksize) + 1) * chunksize;
            for (; s < nelem && Lop[(int)(rs_ + s)] < chunkend; ++s)
            { }
          }
        }

        int opnnz = nnz;
        int opndim = nd - Ndim;
        int opncodeatom = codeatoms;

        long osize = 1;
        for (int i = 0, _end = nd - Ndim; i < _end; ++i) osize *= Iop[(int)(shape + i)];
        // The output is sparse only if some block had no entry.
        bool sp = (subnnz < osize);

        rs.Alloc_expr(opndim, subnnz, opnnz, sp, opncodeatom);
        int optr = rs.Ptr_base;
        int oshape = rs.Shape_base;
        int osubj = rs.Nidxs_base;
        int osp = sp ? rs.Sp_base : rs.Alloci64(subnnz);
        int ocof = rs.Cof_base;
        int ocode = rs.Code_base;
        int ocodeptr = rs.Codeptr_base;
        int ocodeconst = rs.Cconst_base;

        int[] Iri = rs.I32;
        long[] Lri = rs.I64;
        double[] Dri = rs.F64;

        Iri[(int)(optr + 0)] = 0;
        for (int i = 0, _end = nd - Ndim; i < _end; ++i) Iri[(int)(oshape + i)] = Iop[(int)(shape + i)];

        // Terms and code atoms are copied unchanged, because summing only merges elements and
        // every term keeps its variable and coefficient.
        evnerel.fusion.Utils.Tools.Arraycopy(Lop, ridxs, Lri, osubj, nnz);
        evnerel.fusion.Utils.Tools.Arraycopy(Dop, rcof, Dri, ocof, nnz);

        if (opncodeatom > 0)
        {
          evnerel.fusion.Utils.Tools.Arraycopy(Iop, ri, Iri, ocode, opncodeatom);
          evnerel.fusion.Utils.Tools.Arraycopy(Dop, rv, Dri, ocodeconst, opncodeatom);
          evnerel.fusion.Utils.Tools.Arraycopy(Iop, rb, Iri, ocodeptr, nnz + 1);
        }

        int iop = 0, iri = 0;
        for (int i = 0, _end = subnnz; i < _end; ++i)
        {
          // The output index is the block number, so index 4 with chunksize 3 lands in output
          // element 1.
          long s = Lop[(int)(rs_ + iop)] / chunksize;

          if (sp) Lri[(int)(osp + i)] = s;
          ++iop;
          long chunkend = (s + 1) * chunksize;
          for (; iop < nelem && Lop[(int)(rs_ + iop)] < chunkend; ++iop)
          { }

          // The element ends at the operand pointer of the first entry past its block. With
          // indexes 1,2,4 the output pointers are 0, ptr[2] and ptr[3].
          Iri[(int)(optr + i + 1)] = Iop[(int)(rp + iop)];
        }
      }
      else
      {
        // Dense output
        int opnelem = (int)(nchunk);
        int opnnz = nnz;
        int opncodeatom = codeatoms;
        int opndim = nd - Ndim;
        rs.Alloc_expr(opndim, opnelem, opnnz, false, opncodeatom);
        int optr = rs.Ptr_base;
        int osubj = rs.Nidxs_base;
        int ocof = rs.Cof_base;
        int shape_o = rs.Shape_base;
        int ocode = rs.Code_base;
        int ocodeptr = rs.Codeptr_base;
        int ocodeconst = rs.Cconst_base;

        int[] Iri = rs.I32;
        long[] Lri = rs.I64;
        double[] Dri = rs.F64;

        for (int i = 0, _end = nd - Ndim; i < _end; ++i) Iri[(int)(shape_o + i)] = Iop[(int)(shape + i)];

        evnerel.fusion.Utils.Tools.Arraycopy(Lop, ridxs, Lri, osubj, nnz);
        evnerel.fusion.Utils.Tools.Arraycopy(Dop, rcof, Dri, ocof, nnz);
        if (opncodeatom > 0)
        {
          evnerel.fusion.Utils.Tools.Arraycopy(Iop, ri, Iri, ocode, opncodeatom);
          evnerel.fusion.Utils.Tools.Arraycopy(Dop, rv, Dri, ocodeconst, opncodeatom);
          evnerel.fusion.Utils.Tools.Arraycopy(Iop, rb, Iri, ocodeptr, nnz + 1);
        }


        Iri[(int)(optr + 0)] = 0;
        // Shape (2,3) with Ndim 1 gives output pointers 0, ptr[3] and ptr[6].
        for (int i = 0, _end = opnelem; i < _end; ++i)
        { Iri[(int)(optr + i + 1)] = Iop[(int)(rp + chunksize * (i + 1))]; }
      }
    }

    private static int[] ComputeShape(int ndim, int[] shape)
    {
      // ndim must be smaller than the operand's dimension count. The leading dimensions are kept,
      // so (4,5,6) with ndim 2 gives (4).
      if (shape.Length <= ndim) throw new DimensionError("Invalid summing dimension");
      var dimsout = new int[shape.Length - ndim];
      for (var i = 0; i < dimsout.Length; i++) dimsout[i] = shape[i];
      return (dimsout);
    }
    public override bool Compress_when_caching() { return true; }

    public override string ToString()
    {
      return new evnerel.fusion.Utils.StringBuffer().A("ExprSumReduceEnd(").A(Ndim).A(",").A(Expr.ToString()).A(")").ToString();
    }
  }
}
