/*
 * Builds optimization expressions. An Expr object holds one affine expression in compressed-row
 * form: row pointers, variable indices, coefficients, a constant per row, a shape and optional
 * element positions. The static methods turn constants, dense arrays, matrices, variables and
 * parameters into expression-tree nodes for add, subtract, multiply, inner and outer products,
 * element-wise products, stacking, repetition, summation and reshaping. Most public overloads
 * normalize their operands into triplets or row-major linear indices, check shapes, and pad
 * lower-rank operands with trailing size-1 dimensions before calling a node constructor. A few
 * helpers assemble an Expr directly from its arrays. Eval writes a stored Expr into the result
 * WorkStack row by row.
 */
using System;

namespace evnerel.fusion
{
  /// <summary>
  /// Concrete expression node whose rows are given explicitly, plus the static factory surface used
  /// to combine expressions.
  /// </summary>
  public sealed class Expr : BaseExpression
  {
    /// <summary>
    /// Linear row-major element position of each row; null means the rows cover every element of
    /// Shape in order.
    /// </summary>
    private long[]    Inst;
    /// <summary>
    /// Coefficient of each nonzero, parallel to Subj.
    /// </summary>
    private double[]  Cof_v;
    /// <summary>
    /// Variable index of each nonzero; entries of row i occupy positions Ptrb[i] up to, but not
    /// including, Ptrb[i+1].
    /// </summary>
    private long[]    Subj;
    /// <summary>
    /// Row pointer array of length rows+1; its last entry is the total nonzero count.
    /// </summary>
    private long[]    Ptrb;
    /// <summary>
    /// Constant term of each row; Eval reads one entry per row.
    /// </summary>
    private double[]  Bfix;
    /// <summary>
    /// Dimensions of the expression; must not be null (the internal constructor enforces this).
    /// </summary>
    private int[]     Shape;
    /// <summary>
    /// Checked constructor. Each array passes through Tools.Arraycopy before it is stored. A null
    /// shape defaults to one dimension with one element per row. A null inst means dense rows. The
    /// body then validates the stored arrays.
    /// </summary>
    public Expr(long[] ptrb, long[] subj, double[] cof, double[] bfix, int[] shape, long[] inst)
      : this(evnerel.fusion.Utils.Tools.Arraycopy(ptrb),
             evnerel.fusion.Utils.Tools.Arraycopy(subj),
             evnerel.fusion.Utils.Tools.Arraycopy(cof),
             evnerel.fusion.Utils.Tools.Arraycopy(bfix),
             shape != null ? evnerel.fusion.Utils.Tools.Arraycopy(shape) : new int[]{ptrb.Length-1},
             inst != null ? evnerel.fusion.Utils.Tools.Arraycopy(inst) : null, 1) {
        // m is the row count. An empty ptrb gives -1, which the next line rejects.
        int m = ptrb.Length-1;
        if (m < 0) { throw new ExpressionError("Invalid ptrb"); }
        // The last pointer is the total nonzero count, so subj and cof must have exactly that
        // length. Example: ptrb {0,2,3} gives m=2 and numnz=3, so subj and cof need 3 entries
        // each.
        long numnz = ptrb[m];
        if (numnz < 0 || numnz != cof.Length || numnz!=subj.Length) throw new ExpressionError("Invalid ptrb construction");

        // Each flag is accumulated over its whole array and reported only after every check has
        // run.
        bool valid_ptrb = true;
        bool valid_shp  = true;
        bool valid_inst = true;
        // The stored shape is read rather than the parameter, so the defaulted single-dimension
        // shape is validated as well.
        int[] shape_ = this.Shape;
        // Set.Size of the shape is the exclusive bound that the last inst entry must stay below.
        long maxinst = Set.Size(shape_);

        // Negative dimensions are rejected. Zero-length dimensions are accepted.
        for (int i = 0, len_i = shape_.Length; i < len_i; i++) valid_shp = valid_shp && !(shape_[i] < 0);
        // Row pointers must be non-decreasing, which means no row has a negative length.
        for (int i = 0, len_i = m; i < len_i; i++) valid_ptrb = valid_ptrb && !(ptrb[i] > ptrb[i + 1]);
        // Inst is indexed by the row count m. Because the loop below requires strictly increasing
        // values, checking only the first and last entries bounds all of them. Example: shape {4}
        // and inst {0,2,3} pass (0 ≥ 0, 3 < 4, increasing), but inst {0,2,2} fails.
        if (inst!=null && inst.Length > 0) {
          valid_inst = inst[0] >= 0 && inst[m-1] < maxinst;
          for (int i = 0, len_i = m-1; i < len_i; i++) valid_inst = valid_inst && !(inst[i] >= inst[i + 1]);
        }
        // When several checks fail, the shape error is raised first, then ptrb, then inst.
        if (!valid_shp) throw new ExpressionError("Invalid shape");
        if (!valid_ptrb) throw new ExpressionError("Invalid ptrb");
        if (!valid_inst) throw new ExpressionError("Invalid sparsity pattern");
    }

    /// <summary>
    /// Internal constructor. It stores the given arrays as they are, with no copy and no
    /// validation. The extra int parameter only selects this overload over the public one. Callers
    /// must supply consistent ptrb, subj, cof, bfix and inst arrays themselves.
    /// </summary>
    protected internal Expr(long[]  ptrb, long[] subj, double[] cof, double[] bfix, int[] shp, long[] inst, int unchecked_)
      : base(null, shp) {
      this.Shape = shp;
      this.Ptrb  = ptrb;
      this.Subj  = subj;
      this.Cof_v = cof;
      this.Bfix  = bfix;
      this.Inst  = inst;
      // The shape check runs after the base constructor has already received the shape.
      if (Shape==null) throw new UnexpectedError("Internal: NULL shape");
    }

    /// <summary>
    /// Multiplies all entries. An empty array yields 1. The product is accumulated in an int and
    /// widened to long only on return.
    /// </summary>
    private long Prod(int[] vals) {
      int prod = 1;
      for (int i = 0, n = vals.Length; i < n; i++) prod *= vals[i];
      return prod;
    }

    /// <summary>
    /// Concatenates the inner arrays in order into one flat array. Example: {{a,b},{c}} becomes
    /// {a,b,c}.
    /// </summary>
    private static Variable[] Varstack(Variable[][] vs) {
      int i = 0;
      Variable[] dst = new Variable[1024];
      {
        for (int i_ = 0, len_i = vs.Length; i_ < len_i; ++i_) {
          for (int j = 0, len_j = vs[i_].Length; j < len_j; ++j) {
            // The buffer starts at 1024 slots and doubles whenever it fills, so appends stay
            // amortized constant time.
            if (i >= dst.Length) {
              Variable[] tmp = new Variable[dst.Length*2];
              System.Array.Copy(dst, 0, tmp, 0, dst.Length);
              dst = tmp;
            }
            dst[i] = vs[i_][j];
            ++i;
          }
        }
      }

      // Trims the buffer to the exact count. An input with no variables yields a zero-length
      // array.
      if (dst.Length > i) {
        Variable[] tmp = new Variable[i];
        System.Array.Copy(dst, 0, tmp, 0, i);
        dst = tmp;
      }
      return dst;
    }

    /// <summary>
    /// Concatenates two arrays with v1 first. If either one is null, the other array is returned as
    /// the same reference. If both are null, the result is null.
    /// </summary>
    private static Variable[] Varstack(Variable[] v1, Variable[] v2) {
      if (v1 == null) return v2;
      else if (v2 == null) return v1;
      else {
        Variable[] n = new Variable[v1.Length+v2.Length];

        for (int i = 0, n_i = v1.Length; i < n_i; ++i) n[i]          = v1[i];
        for (int i = 0, n_i = v2.Length; i < n_i; ++i) n[i+v1.Length] = v2[i];
        return n;
      }
    }

    /// <summary>
    /// Wraps the expression in an ExprCondense node. No checks are made here.
    /// </summary>
    public static Expression Condense(Expression e)
    {
      return new ExprCondense(e);
    }

    /// <summary>
    /// Flattens to one dimension with one entry per element. The size must fit in an int because
    /// Reshape takes int dimensions.
    /// </summary>
    public static Expression Flatten(Expression e)
    {
      if (e == null) { throw new System.ArgumentNullException("Arguments for flatten may not be null");              }
      long sz = e.GetSize();
      if (sz > int.MaxValue) { throw new LengthError("Maximum dimension size exceeded");             }
      // Example: an expression of shape {2,3} becomes shape {6}.
      return Reshape(e, (int)sz);
    }

    /// <summary>
    /// Two-dimensional reshape. Set.Make builds the {dimi, dimj} shape array.
    /// </summary>
    public static Expression Reshape(Expression e, int dimi, int dimj)
    {
      if (e == null) { throw new System.ArgumentNullException("Arguments for reshape may not be null");                }
      return Reshape(e, Set.Make(dimi, dimj));
    }

    /// <summary>
    /// One-dimensional reshape to length size.
    /// </summary>
    public static Expression Reshape(Expression e, int size)
    {
      if (e == null) { throw new System.ArgumentNullException("Arguments for reshape may not be null");                }
      return Reshape(e, Set.Make(size));
    }

    /// <summary>
    /// Base reshape overload. Unlike the two above, it does not check e for null before building
    /// the node.
    /// </summary>
    public static Expression Reshape(Expression e, int[] newshape)
    {
      return new ExprReshape(newshape, e);
    }

    /// <summary>
    /// Zeros of an arbitrary shape go through the scalar-value ConstTerm. The int overload goes
    /// through the dense-array ConstTerm.
    /// </summary>
    public static Expression Zeros(int[] shp) { return ConstTerm(shp, 0.0); }
    public static Expression Zeros(int    size) { return ConstTerm(size, 0.0); }

    /// <summary>
    /// A single 1.0 of rank 0, with an empty shape.
    /// </summary>
    public static Expression Ones() { return ConstTerm(1.0); }
    /// <summary>
    /// Places 1.0 at every multi-index listed in sparsity. Positions not listed are absent.
    /// </summary>
    public static Expression Ones(int[] shp, int[,] sparsity) { return ConstTerm(shp, sparsity, 1.0); }
    public static Expression Ones(int[] shp)               { return ConstTerm(shp, 1.0); }
    public static Expression Ones(int    size)             { return ConstTerm(size, 1.0); }

    /// <summary>
    /// Uses the sparse array's dimensions, positions and values directly as the constant's shape,
    /// inst and data.
    /// </summary>
    public static Expression ConstTerm(NDSparseArray nda) {
      return new ExprConst(nda.Dims,nda.Inst, nda.Cof);
    }

    /// <summary>
    /// Converts a matrix into a 2-D constant of shape {rows, columns}, either as sparse positions
    /// or as a dense array.
    /// </summary>
    public static Expression ConstTerm(Matrix m) {
      int nrow = m.NumRows();
      int ncol = m.NumColumns();
      int[] shp = Set.Make(nrow,ncol);
      if (m.IsSparse()) {
        // The triplet buffers are sized by NumNonzeros, which GetDataAsTriplets fills.
        double[] sub_data = new double[m.NumNonzeros()];
        int[]    sub_i    = new int[m.NumNonzeros()];
        int[]    sub_j    = new int[m.NumNonzeros()];

        m.GetDataAsTriplets(sub_i,sub_j,sub_data);

        int count = 0;
        long[] inst=new long[sub_i.Length-0];
        // Row-major linear index. The cast to long happens before the multiply, so the product
        // does not overflow int. Example: in a 3×4 matrix, entry (2,1) gives 2*4+1 = 9.
        for (int i = 0; i < sub_i.Length; i++) {inst[count++]=(long)sub_i[i]*ncol+sub_j[i];}
        return new ExprConst(shp,inst,sub_data);
      }
      else {
        // In the dense case inst is null, so the data array is taken as every element of the
        // {nrow, ncol} shape in order.
        return new ExprConst(shp,null,m.GetDataAsArray());
      }
    }

    public static Expression ConstTerm(double val) {
      // An empty shape array makes the constant a rank-0 scalar.
      int[] shp = new int[0];
      return new ExprConst(shp,null, val);
    }
    /// <summary>
    /// Places the single value val at each multi-index row of sparsity, converted to row-major
    /// linear positions. Each sparsity row needs at least rank columns.
    /// </summary>
    public static Expression ConstTerm(int[] shp,int[,] sparsity,double val)
    {
      int numelm = sparsity.GetLength(0);
      // This overload requires shp to have at least one dimension, because stride[rank-1] is
      // written next.
      int rank   = shp.Length;
      long[] inst = new long[numelm];
      long[] stride = new long[rank];
      
      // compute stride: stride[i] = dim[i+1]*...*dim[dm.rank-1]
      stride[rank-1] = 1;
      // Fills the strides from the last dimension backwards. Example: shp {2,3,4} gives stride
      // {12,4,1}.
      for (int d = 1, len_d = rank; d < len_d; ++d) stride[rank-d-1] = stride[rank-d]*shp[rank-d];
      
      // The new inst array starts at zero, so += builds the dot product of stride and multi-index.
      // Example with the strides above: index (1,2,3) becomes 12+8+3 = 23.
      for (int i = 0, len_i = numelm; i < len_i; ++i)
      for (int d = 0, len_d = rank; d < len_d; ++d)
        inst[i] += stride[d]*sparsity[i,d];
      
      return new ExprConst(shp,inst,val);
    }
    
    /// <summary>
    /// Same conversion as the overload above, but vals1 holds one value per sparsity row in the
    /// same order.
    /// </summary>
    public static Expression ConstTerm(int[] shp,int[,] sparsity,double[] vals1)
    {
      int numelm = sparsity.GetLength(0);
      int rank   = shp.Length;
      long[] inst = new long[numelm];
      long[] stride = new long[rank];

      // compute stride: stride[i] = dim[i+1]*...*dim[dm.rank-1]
      stride[rank-1] = 1;
      // Row-major strides as above. Example: shp {5,2} gives stride {2,1}.
      for (int d = 1, len_d = rank; d < len_d; ++d) stride[rank-d-1] = stride[rank-d]*shp[rank-d];

      // Example with stride {2,1}: sparsity rows (0,1) and (4,0) become positions 1 and 8, paired
      // with vals1[0] and vals1[1].
      for (int i = 0, len_i = numelm; i < len_i; ++i) {
        for (int d = 0, len_d = rank; d < len_d; ++d) inst[i] += stride[d]*sparsity[i,d];
      }
      return new ExprConst(shp,inst,vals1);
    }
    
    /// <summary>
    /// Dense constant filled with val. The scalar itself is passed on, and no per-element array is
    /// built.
    /// </summary>
    public static Expression ConstTerm(int[] shp, double val)
    {
      return new ExprConst(shp, null, val);
    }

    /// <summary>
    /// Builds an explicit array of size copies of val.
    /// </summary>
    public static Expression ConstTerm(int size, double val)
    {
      int[] shp = new int[]{size};
      int i = 0;
      // A negative size yields an empty data array, while the shape keeps the negative value.
      double[] dst = new double[size > 0 ? size : 0];
      {
        for (int j = 0, len_j = size; j < len_j; ++j) {
          dst[i] =  val;
          ++i;
        }
      }

      return new ExprConst(shp, null, dst);
    }

    /// <summary>
    /// Flattens a 2-D array row by row into a dense constant of shape {rows, columns}.
    /// </summary>
    public static Expression ConstTerm(double[,] vals2) {
      int[] shp = new int[] {vals2.GetLength(0), vals2.GetLength(1)};
      int i = 0;
      // Growable buffer. It starts at 1024 slots, doubles when full, and is trimmed after the
      // loops.
      double[] dst = new double[1024];
      {
        for (int i_ = 0, len_i = vals2.GetLength(0); i_ < len_i; ++i_)
        {
          for (int j = 0, len_j = vals2.GetLength(1); j < len_j; ++j) {
            if (i >= dst.Length) {
              double[] tmp = new double[dst.Length * 2];
              System.Array.Copy(dst, 0, tmp, 0, dst.Length);
              dst = tmp;
            }
            // The outer loop runs over rows, so the order is row-major. Example: a 2×3 array
            // becomes a00,a01,a02,a10,a11,a12.
            dst[i] = vals2[i_, j];
            ++i;
          }
        }

        if (dst.Length > i) {
          double[] tmp = new double[i];
          System.Array.Copy(dst, 0, tmp, 0, i);
          dst = tmp;
        }
      }
      return new ExprConst(shp, null, dst);
    }

    /// <summary>
    /// One-dimensional dense constant. The caller's array is passed on as it is.
    /// </summary>
    public static Expression ConstTerm(double[] vals1)
    {
      return new ExprConst(new int[] {vals1.Length}, null, vals1);
    }

    /// <summary>
    /// Sums over the listed dimensions. The dims must be non-negative, strictly increasing and
    /// below the rank. It works by permuting the summed dimensions to the end and then reducing the
    /// trailing dims.Length dimensions.
    /// </summary>
    public static Expression Sum(Expression expr, int[] dims)
    {
      int[] exprshape = expr.GetShape();
      if (dims.Length == 0 || dims[0] < 0)
        throw new DimensionError("Invalid index dimension");
      for (int i = 1, n_i = dims.Length; i < n_i; ++i)
        if (dims[i-1] >= dims[i])
          throw new DimensionError("Unordered dimension indexes");
      // Only the last entry needs a range check, because the earlier entries are smaller.
      if (dims[dims.Length-1] >= exprshape.Length)
        throw new DimensionError("Unordered dimension indexes");

      // dst_pos becomes a permutation: first the kept dimensions in their original order, then the
      // summed ones.
      int n = exprshape.Length;
      int[] dst_pos = new int[n];
      {
        int dst = 0, src = 0;
        {
          // Copies every kept index below dims[k], then skips dims[k] itself. Example: rank 4 and
          // dims {1,3}. At k=0, 0 is copied and 1 skipped. At k=1, 2 is copied and 3 skipped.
          for (int k = 0, len_k = dims.Length; k < len_k; ++k) {
            while (src < dims[k]) {
              dst_pos[dst] = src;
              ++src;
              ++dst;
            }
            ++src;
          }
        }

        // Copies the kept dimensions that come after the last summed one.
        while (src < n) {
          dst_pos[dst] = src;
          ++src;
          ++dst;
        }

        {
          // Appends the summed dimensions. In the example the permutation is {0,2,1,3}, and the
          // last 2 dimensions are then reduced.
          for (int i = 0, len_i = dims.Length; i < len_i; ++i) { dst_pos[dst] = dims[i]; ++dst; }
        }
      }

      return new ExprSumReduceEnd(dims.Length, new ExprPermuteDims(dst_pos, expr));
    }

    /// <summary>
    /// Sums along a single dimension. No range check is made here.
    /// </summary>
    public static Expression Sum(Expression expr, int dim) { return new ExprSumReduce(dim, expr); }

    /// <summary>
    /// Flattens first, so that reducing dimension 0 sums every element.
    /// </summary>
    public static Expression Sum(Expression expr) { return new ExprSumReduce(0, Flatten(expr)); }

    /// <summary>
    /// Negation is a scalar multiplication by -1.
    /// </summary>
    public static Expression Neg(Expression e) { return new ExprMulScalarConst(-1.0, e); }

    /// <summary>
    /// Shared path for the Matrix overloads. left is true when the matrix is the left operand. The
    /// matrix's nonzero triplets and its dimensions go to the matching ExprMulDiag node.
    /// </summary>
    private static Expression MulDiag(bool left, Matrix mx, Expression expr)
    {
      long mnumnz  = mx.NumNonzeros();
      int  mdimi   = mx.NumRows();
      int  mdimj   = mx.NumColumns();
      double[] msub  = new double[mnumnz];
      int[]    msubi = new int[mnumnz];
      int[]    msubj = new int[mnumnz];

      mx.GetDataAsTriplets(msubi, msubj, msub);
      if (left)
        return new ExprMulDiagLeft (mdimi, mdimj, msubi, msubj, msub, expr);
      else
        return new ExprMulDiagRight(mdimi, mdimj, msubi, msubj, msub, expr);
    }

    /// <summary>
    /// Parameter on the right of a variable. The variable is first converted with AsExpr.
    /// </summary>
    public static Expression MulDiag(Variable v, Parameter p) {
      return new ExprMulParamDiagRight(v.AsExpr(), p);
    }

    public static Expression MulDiag(Parameter p, Variable v) {
      return new ExprMulParamDiagLeft(p, v.AsExpr());
    }

    public static Expression MulDiag(Expression expr, Parameter p) {
      return new ExprMulParamDiagRight(expr, p);
    }

    public static Expression MulDiag(Parameter p, Expression expr) {
      return new ExprMulParamDiagLeft(p, expr);
    }

    /// <summary>
    /// The matrix is on the right here, so left is false.
    /// </summary>
    public static Expression MulDiag(Variable v, Matrix mx) { return MulDiag(false, mx, v.AsExpr()); }

    public static Expression MulDiag(Matrix mx, Variable v) { return MulDiag(true, mx, v.AsExpr()); }

    public static Expression MulDiag(Expression expr, Matrix mx) { return MulDiag(false, mx, expr); }

    public static Expression MulDiag(Matrix mx, Expression expr) { return MulDiag(true, mx, expr); }
    
    /// <summary>
    /// Expression on the left, dense array on the right. Every entry of a becomes a triplet, zeros
    /// included. The rows of a are passed as expr_dim and the columns as diag_dim.
    /// </summary>
    public static Expression MulDiag(Variable v, double[,] a) {
      int expr_dim = a.GetLength(0);
      int diag_dim = a.GetLength(1);

      int msubi_len = 0;
      // Row index of each entry, in row-major order. Example: a 2×2 array gives msubi {0,0,1,1}.
      int[] msubi = new int[1024];
      {
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_)
        {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (msubi_len >= msubi.Length) {
              int[] tmp = new int[msubi.Length * 2];
              System.Array.Copy(msubi, 0, tmp, 0, msubi.Length);
              msubi = tmp;
            }
            msubi[msubi_len] = i_;
            ++msubi_len;
          }
        }
      }

      if (msubi.Length > msubi_len) {
        int[] tmp = new int[msubi_len];
        System.Array.Copy(msubi, 0, tmp, 0, msubi_len);
        msubi = tmp;
      }

      int msubj_len = 0;
      // Column index of each entry, in the same order. For a 2×2 array: msubj {0,1,0,1}. Position
      // k of msubi, msubj and mcof therefore describes the same element.
      int[] msubj = new int[1024];

      {
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_)
        {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (msubj_len >= msubj.Length) {
              int[] tmp = new int[msubj.Length * 2];
              System.Array.Copy(msubj, 0, tmp, 0, msubj.Length);
              msubj = tmp;
            }
            msubj[msubj_len] = j;
            ++msubj_len;
          }
        }
      }

      if (msubj.Length > msubj_len) {
        int[] tmp = new int[msubj_len];
        System.Array.Copy(msubj, 0, tmp, 0, msubj_len);
        msubj = tmp;
      }

      int mcof_len = 0;
      double[] mcof = new double[1024];

      {
        // The cast through Array yields the same array object that is already in a.
        double[,] mvalues = (double[,]) (Array) a;
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_) {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (mcof_len >= mcof.Length) {
              double[] tmp = new double[mcof.Length * 2];
              System.Array.Copy(mcof, 0, tmp, 0, mcof.Length);
              mcof = tmp;
            }
            mcof[mcof_len] = mvalues[i_, j]; ++mcof_len;
          }
        }
      }

      if (mcof.Length > mcof_len) {
        double[] tmp = new double[mcof_len];
        System.Array.Copy(mcof, 0, tmp, 0, mcof_len);
        mcof = tmp;
      }

      // The variable enters the node as an expression.
      Expression v_asExpr = v.AsExpr();


      return new ExprMulDiagRight(expr_dim, diag_dim, msubi, msubj, mcof, v_asExpr);
    }

    /// <summary>
    /// Same dense triplet construction as the Variable overload above, applied to a general
    /// expression.
    /// </summary>
    public static Expression MulDiag(Expression expr, double[,] a) {
      int expr_dim = a.GetLength(0);
      int diag_dim = a.GetLength(1);

      int msubi_len = 0;
      // Row index of each entry, row-major. The buffer grows by doubling from 1024 slots.
      int[] msubi = new int[1024];

      {
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_)
        {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (msubi_len >= msubi.Length) {
              int[] tmp = new int[msubi.Length * 2];
              System.Array.Copy(msubi, 0, tmp, 0, msubi.Length);
              msubi = tmp;
            }
            msubi[msubi_len] = i_;
            ++msubi_len;
          }
        }

        if (msubi.Length > msubi_len) {
          int[] tmp = new int[msubi_len];
          System.Array.Copy(msubi, 0, tmp, 0, msubi_len);
          msubi = tmp;
        }
      }
      int msubj_len = 0;
      // Column index of each entry, aligned with msubi.
      int[] msubj = new int[1024];

      {
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_)
        {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (msubj_len >= msubj.Length) {
              int[] tmp = new int[msubj.Length * 2];
              System.Array.Copy(msubj, 0, tmp, 0, msubj.Length);
              msubj = tmp;
            }
            msubj[msubj_len] = j;
            ++msubj_len;
          }
        }

        if (msubj.Length > msubj_len) {
          int[] tmp = new int[msubj_len];
          System.Array.Copy(msubj, 0, tmp, 0, msubj_len);
          msubj = tmp;
        }
      }

      int mcof_len = 0;
      // Values of a, including zeros, aligned with msubi and msubj.
      double[] mcof = new double[1024];

      {
        double[,] mvalues = (double[,]) (Array) a;
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_) {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (mcof_len >= mcof.Length) {
              double[] tmp = new double[mcof.Length * 2];
              System.Array.Copy(mcof, 0, tmp, 0, mcof.Length);
              mcof = tmp;
            }
            mcof[mcof_len] = mvalues[i_, j];
            ++mcof_len;
          }
        }

        if (mcof.Length > mcof_len) {
          double[] tmp = new double[mcof_len];
          System.Array.Copy(mcof, 0, tmp, 0, mcof_len);
          mcof = tmp;
        }
      }

      return new ExprMulDiagRight(expr_dim, diag_dim, msubi, msubj, mcof, expr);
    }

    /// <summary>
    /// Dense array on the left of a variable. Here the rows of a are diag_dim and the columns are
    /// expr_dim, and both are passed to ExprMulDiagLeft in row, column order.
    /// </summary>
    public static Expression MulDiag(double[,] a, Variable v) {
      int diag_dim = a.GetLength(0);
      int expr_dim = a.GetLength(1);

      int msubi_len = 0;
      // Row indices, row-major and one per entry of a.
      int[] msubi = new int[1024];

      {
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_)
        {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (msubi_len >= msubi.Length) {
              int[] tmp = new int[msubi.Length * 2];
              System.Array.Copy(msubi, 0, tmp, 0, msubi.Length);
              msubi = tmp;
            }
            msubi[msubi_len] = i_;
            ++msubi_len;
          }
        }
        if (msubi.Length > msubi_len) {
          int[] tmp = new int[msubi_len];
          System.Array.Copy(msubi, 0, tmp, 0, msubi_len);
          msubi = tmp;
        }
      }

      int msubj_len = 0;
      // Column indices, aligned with msubi.
      int[] msubj = new int[1024];

      {
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_)
        {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (msubj_len >= msubj.Length) {
              int[] tmp = new int[msubj.Length * 2];
              System.Array.Copy(msubj, 0, tmp, 0, msubj.Length);
              msubj = tmp;
            }
            msubj[msubj_len] = j;
            ++msubj_len;
          }
        }

        if (msubj.Length > msubj_len) {
          int[] tmp = new int[msubj_len];
          System.Array.Copy(msubj, 0, tmp, 0, msubj_len);
          msubj = tmp;
        }
      }

      int mcof_len = 0;
      // Coefficients, aligned with the index arrays.
      double[] mcof = new double[1024];

      {
        double[,] mvalues = (double[,]) (Array) a;
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_) {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (mcof_len >= mcof.Length) {
              double[] tmp = new double[mcof.Length * 2];
              System.Array.Copy(mcof, 0, tmp, 0, mcof.Length);
              mcof = tmp;
            }
            mcof[mcof_len] = mvalues[i_, j];
            ++mcof_len;
          }
        }

        if (mcof.Length > mcof_len) {
          double[] tmp = new double[mcof_len];
          System.Array.Copy(mcof, 0, tmp, 0, mcof_len);
          mcof = tmp;
        }
      }

      Expression v_asExpr = v.AsExpr();

      return new ExprMulDiagLeft(diag_dim, expr_dim, msubi, msubj, mcof, v_asExpr);
    }

    /// <summary>
    /// Dense array on the left of an expression. The triplets are built exactly as in the Variable
    /// overload above.
    /// </summary>
    public static Expression MulDiag(double[,] a, Expression expr) {
      int diag_dim = a.GetLength(0);
      int expr_dim = a.GetLength(1);

      int msubi_len = 0;
      // Row indices, row-major.
      int[] msubi = new int[1024];

      {
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_)
        {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (msubi_len >= msubi.Length) {
              int[] tmp = new int[msubi.Length * 2];
              System.Array.Copy(msubi, 0, tmp, 0, msubi.Length);
              msubi = tmp;
            }
            msubi[msubi_len] = i_;
            ++msubi_len;
          }
        }
        if (msubi.Length > msubi_len) {
          int[] tmp = new int[msubi_len];
          System.Array.Copy(msubi, 0, tmp, 0, msubi_len);
          msubi = tmp;
        }
      }

      int msubj_len = 0;
      // Column indices, aligned with msubi.
      int[] msubj = new int[1024];

      {
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_)
        {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (msubj_len >= msubj.Length) {
              int[] tmp = new int[msubj.Length * 2];
              System.Array.Copy(msubj, 0, tmp, 0, msubj.Length);
              msubj = tmp;
            }
            msubj[msubj_len] = j;
            ++msubj_len;
          }
        }

        if (msubj.Length > msubj_len) {
          int[] tmp = new int[msubj_len];
          System.Array.Copy(msubj, 0, tmp, 0, msubj_len);
          msubj = tmp;
        }
      }

      int mcof_len = 0;
      // Coefficients read directly from a, aligned with the index arrays.
      double[] mcof = new double[1024];

      {
        for (int i_ = 0, len_i = a.GetLength(0); i_ < len_i; ++i_) {
          for (int j = 0, len_j = a.GetLength(1); j < len_j; ++j) {
            if (mcof_len >= mcof.Length) {
              double[] tmp = new double[mcof.Length * 2];
              System.Array.Copy(mcof, 0, tmp, 0, mcof.Length);
              mcof = tmp;
            }
            mcof[mcof_len] = a[i_, j];
            ++mcof_len;
          }
        }

        if (mcof.Length > mcof_len) {
          double[] tmp = new double[mcof_len];
          System.Array.Copy(mcof, 0, tmp, 0, mcof_len);
          mcof = tmp;
        }
      }

      return new ExprMulDiagLeft(diag_dim, expr_dim, msubi, msubj, mcof, expr);
    }

    /// <summary>
    /// Element-wise product with a matrix. A 1-D expression of length n is first viewed as an n×1
    /// column, so it can match an n×1 matrix.
    /// </summary>
    private static Expression MulElm_(Matrix m, Expression e)
    {
      int[] shp = e.GetShape();
      Expression e_ = e;
      
      if (shp.Length==1) {
        shp = new int[] {shp[0],1};
        e_ = new ExprReshape(shp, e);
      }
      
      // After that view, the expression must be 2-D with exactly the matrix's shape.
      if (shp.Length != 2 || m.NumRows()    != shp[0] || m.NumColumns() != shp[1])
        throw new DimensionError("Dimensions of operands do not match");
      
      // quick checks done, now do the real work
      int numi    = m.NumColumns();
      // Only the stored nonzeros take part. The matrix's zero positions are simply not listed.
      long numnz  = m.NumNonzeros();
      
      int[] sub_i = new int[numnz];
      int[] sub_j = new int[numnz];
      double[] val   = new double[numnz];
      m.GetDataAsTriplets(sub_i, sub_j, val);
      {
        int count = 0;
        long lb=0;
        long ub=numnz;
        long[] linsub=new long[ub-lb];
        // Row-major linear position of each nonzero, computed in long. Example: in a 3×4 matrix,
        // entry (1,3) maps to 1*4+3 = 7.
        for (long i = lb; i < ub; ++i) { linsub[count++]=(long)sub_i[i]*numi+sub_j[i]; }
        return new ExprMulElement(val,linsub,e_,1);
      }
    }
    
    /// <summary>
    /// Element-wise product with a plain array.
    /// </summary>
    private static Expression MulElm_(double[] a, Expression expr)
    {
      if (a == null || expr == null) throw new System.ArgumentNullException("Arguments for mulElm may not be null");
      // A rank-0 expression times a one-element array becomes a scalar multiplication.
      if (expr.GetND() == 0 && a.Length == 1) {
        return new ExprMulScalarConst(a[0], expr);
      }
      // Otherwise the expression must be 1-D with the same length as a. A scalar expression with a
      // longer array is rejected here.
      if (expr.GetND() != 1 || expr.GetDim(0) != a.Length) {
        throw new DimensionError("Dimensions of operands do not match");
      }

      int ci = 0;
      // Dense positions 0 to n-1, so a[i] multiplies element i.
      long[] dst3 = new long[a.Length];
      {
        for (int i_ = 0, len_i = a.Length; i_ < len_i; ++i_) {
          dst3[ci] = i_;
          ++ci;
        }
      }

      return new ExprMulElement(a, dst3, expr);
    }

    /// <summary>
    /// Element-wise product with a sparse array. The sparse array's positions and values are used
    /// as they are.
    /// </summary>
    private static Expression MulElm_(NDSparseArray spm, Expression expr) {
      if (spm == null || expr == null) throw new System.ArgumentNullException("Arguments for mulElm may not be null");

      int[] shp = expr.GetShape();
      // A rank mismatch raises LengthError. A mismatch in any dimension raises DimensionError.
      if (shp.Length != spm.Dims.Length)
        throw new LengthError("Dimension mismatch");
      for (int i = 0, len_i = spm.Dims.Length; i < len_i; ++i) {
          if (spm.Dims[i] != shp[i])
            throw new DimensionError("Dimensions of operands do not match");
      }
      return new ExprMulElement(spm.Cof, spm.Inst, expr);
    }

    /// <summary>
    /// A scalar constant on either side gives the same node.
    /// </summary>
    public static Expression Mul(Expression expr, double c) {
      return new ExprMulScalarConst(c, expr);
    }

    public static Expression Mul(double c, Expression expr) {
      return new ExprMulScalarConst(c, expr);
    }

    /// <summary>
    /// The public overloads below only set the flag: true when the constant is the left operand.
    /// </summary>
    public static Expression Mul(Expression expr, double[] a) {
      return Mul(false, a, expr);
    }

    public static Expression Mul(double[] a, Expression expr) {
      return Mul(true, a, expr);
    }

    public static Expression Mul(Expression expr, double[,] a) {
      return Mul(false, a, expr);
    }

    public static Expression Mul(double[,] a, Expression expr) {
      return Mul(true, a, expr);
    }

    public static Expression Mul(Expression expr, Matrix mx) {
      return Mul(false, mx, expr);
    }

    public static Expression Mul(Matrix mx, Expression expr) {
      return Mul(true, mx, expr);
    }

    /// <summary>
    /// Vector constant times an expression. Only rank-0 and rank-2 expressions are handled; any
    /// other rank raises a DimensionError.
    /// </summary>
    private static Expression Mul(bool left, double[] mx, Expression e) {
      int mdimi = mx.Length;
      double[] msub = evnerel.fusion.Utils.Tools.Arraycopy(mx);
      int nd = e.GetND();
      // With a scalar expression, the vector becomes an mdimi×1 block. Its column indices all stay
      // zero, from the default of new int[mdimi]. The result is reshaped to length mdimi.
      if (nd == 0) {
        int[] mdims = new int[] {mdimi};
        int i = 0;
        int[] msubi = new int[mdimi];
        {
          for (int i_ = 0, len_i = mdimi; i_ < len_i; ++i_) {
            msubi[i] = i_;
            ++i;
          }
        }
        ExprScalarMul tmp = new ExprScalarMul(mdimi, 1, msubi, new int[mdimi], msub, e, 1);
        return new ExprReshape(mdims, tmp);
      }
      else if (nd == 2) {
        // The branches are tested in this order, so when mx has length 1 and e has one row, the
        // first branch wins. Example: a of length 3 with e of shape 3×4 gives a result of length
        // 4.
        if (left && e.GetDim(0) == mx.Length) {
          return new ExprReshape(new int[] {e.GetDim(1)}, new ExprCrossDot(1, mdimi, msub, new ExprTranspose(e)));
        }
        else if (left && e.GetDim(0) == 1) {
          return new ExprCrossDot(mdimi, 1, msub, new ExprTranspose(e));
        }
        else if (!left && e.GetDim(1) == mdimi) {
          return new ExprReshape(new int[] {e.GetDim(0)}, new ExprCrossDot(1, mdimi, msub, e));
        }
        else if (!left && e.GetDim(1) == 1)
          return new ExprTranspose(new ExprCrossDot(mdimi, 1, msub, e));
        else
          throw new DimensionError("Mismatching operand shapes");
      }
      else
        throw new DimensionError("Invalid operand dimensions");
    }

    /// <summary>
    /// Dense matrix constant times an expression. Every entry, zeros included, becomes a triplet in
    /// row-major order.
    /// </summary>
    private static Expression Mul(bool left, double[,] mx, Expression e) {
      int mdimi = mx.GetLength(0), mdimj = mx.GetLength(1), len = mdimi * mdimj;
      int[] msubi = new int[len], msubj = new int[len];
      double[] msub = new double[len];
      int pos = 0;

      for (int i = 0, i_max = mx.GetLength(0); i < i_max; ++i) {
        for (int j = 0, j_max = mx.GetLength(1); j < j_max; ++j) {
          msubi[pos] = i;
          msubj[pos] = j;
          msub[pos]  = mx[i, j];
          ++pos;
        }
      }
      long sz = e.GetSize();
      int[] shp_e = e.GetShape();

      // A scalar expression is handled before the side is looked at. The node receives the full
      // mdimi×mdimj triplet set.
      if (shp_e.Length == 0)
        return new ExprScalarMul(mx.GetLength(0), mx.GetLength(1), msubi, msubj, msub, e, 1);

      // Constant on the left: a 1-D expression is viewed as a 1×n row and the result is reshaped
      // to length mdimi. A 2-D expression is passed transposed.
      if (left) {
        if (shp_e.Length == 1) {
          return new ExprReshape(new int[] {mx.GetLength(0)}, new ExprCrossDot(mdimi, mdimj, msub, new ExprReshape(new int[] {1, shp_e[0]}, e)));
        }
        else if (shp_e.Length == 2) {
          return new ExprCrossDot(mdimi, mdimj, msub, new ExprTranspose(e));
        }
        else
          throw new DimensionError("Mismatching operand shapes");
      }
      else
      {
        // Column-major copy of mx, which is the row-major data of its mdimj×mdimi transpose.
        // Example: a 2×3 matrix gives m00,m10,m01,m11,m02,m12.
        double[] mtmp = new double[mdimi * mdimj];
        for (int j = 0, k = 0; j < mdimj; ++j) {
          for (int i = 0; i < mdimi; ++i) {
            mtmp[k] = mx[i, j];
            ++k;
          }
        }

        // The transposed constant is applied, and the result is reshaped to length mdimj for a 1-D
        // expression or transposed back for a 2-D one.
        if (shp_e.Length == 1) {
          return new ExprReshape(new int[] {mdimj}, new ExprCrossDot(mdimj, mdimi, mtmp, new ExprReshape(new int[] {1, shp_e[0]}, e)));
        }
        else if (shp_e.Length == 2) {
          return new ExprTranspose(new ExprCrossDot(mdimj, mdimi, mtmp, e));
        }
        else
          throw new DimensionError("Mismatching operand shapes");
      }
    }

    /// <summary>
    /// Matrix constant times an expression. Scalar expressions use triplets. Otherwise the matrix's
    /// sparsity selects either triplet data or its dense array.
    /// </summary>
    private static Expression Mul(bool left, Matrix mx, Expression e) {
      long mnumnz = mx.NumNonzeros();
      int mdimi = mx.NumRows();
      int mdimj = mx.NumColumns();
      int nd = e.GetND();

      // For a rank-0 expression the nonzero triplets go to ExprScalarMul, whether the matrix is
      // sparse or dense.
      if (nd == 0) {
        int[]    msubi = new int[mnumnz];
        int[]    msubj = new int[mnumnz];
        double[] msub  = new double[mnumnz];
        mx.GetDataAsTriplets(msubi, msubj, msub);
        return new ExprScalarMul(mdimi, mdimj, msubi, msubj, msub, e);
      }
      if (mx.IsSparse()) {
        if (nd == 1) {
          int[] shp_e = e.GetShape();
          if (left) {
            int[]    msubi = new int[mnumnz];
            int[]    msubj = new int[mnumnz];
            double[] msub  = new double[mnumnz];
            mx.GetDataAsTriplets(msubi, msubj, msub);
            // Transpose of a 1-D expression is a 1×n reshape (see Transpose below). This matches
            // the explicit reshape in the dense branch.
            return new ExprReshape(new int[] {mdimi}, new ExprCrossDot(mdimi, mdimj, msubi, msubj, msub, Transpose(e)));
          }
          else {
            int[]    msubi = new int[mnumnz];
            int[]    msubj = new int[mnumnz];
            double[] msub  = new double[mnumnz];
            // Constant on the right: the triplets come from mx.Transpose(), so the row and column
            // sizes are passed swapped.
            mx.Transpose().GetDataAsTriplets(msubi, msubj, msub);
            return new ExprReshape(new int[] {mdimj}, new ExprCrossDot(mdimj, mdimi, msubi, msubj, msub, Transpose(e)));
          }
        }
        else if (nd == 2) {
          if (left) {
            int[]    msubi = new int[mnumnz];
            int[]    msubj = new int[mnumnz];
            double[] msub  = new double[mnumnz];
            mx.GetDataAsTriplets(msubi, msubj, msub);
            return new ExprCrossDot(mdimi, mdimj, msubi, msubj, msub, Transpose(e));
          }
          else {
            int[]    msubi = new int[mnumnz];
            int[]    msubj = new int[mnumnz];
            double[] msub  = new double[mnumnz];
            mx.Transpose().GetDataAsTriplets(msubi, msubj, msub);
            // The right-side 2-D product is computed against the transposed matrix and then
            // transposed back.
            return Transpose(new ExprCrossDot(mdimj, mdimi, msubi, msubj, msub, e));
          }
        }
        else
          throw new DimensionError("Mismatching dimensions for multiplication");
      }
      else
      {
        // Dense matrices pass their full data array. GetDataAsArray is paired with the mdimi×mdimj
        // size, or with mdimj×mdimi after Transpose().
        if (nd == 1) {
          int[] shp_e = e.GetShape();
          if (left)
            return new ExprReshape(new int[] {mdimi}, new ExprCrossDot(mdimi, mdimj, mx.GetDataAsArray(), new ExprReshape(new int[] {1, shp_e[0]}, e)));
          else
            return new ExprReshape(new int[] {mdimj}, new ExprCrossDot(mdimj, mdimi, mx.Transpose().GetDataAsArray(), new ExprReshape(new int[] {1, shp_e[0]}, e)));
        }
        else if (nd == 2) {
          if (left)
            return new ExprCrossDot(mdimi, mdimj, mx.GetDataAsArray(), Transpose(e));
          else
            return Transpose(new ExprCrossDot(mdimj, mdimi, mx.Transpose().GetDataAsArray(), e) );
        }
        else
          throw new DimensionError("Mismatching dimensions for multiplication");
      }
    }

    /// <summary>
    /// A variable on the left of a dense array. Every entry becomes a triplet in row-major order,
    /// including zeros.
    /// </summary>
    public static Expression Mul(Variable v, double[,] mx) {
      int mdimi = mx.GetLength(0);
      int mdimj = mx.GetLength(1);
      int len = mdimi * mdimj;
      int[] msubi = new int[len];
      int[] msubj = new int[len];
      double[] msub = new double[len];
      int pos = 0;

      for (int i = 0, i_max = mx.GetLength(0); i < i_max; ++i)
      {
        for (int j = 0, j_max = mx.GetLength(1); j < j_max; ++j) {
          msubi[pos] = i;
          msubj[pos] = j;
          msub[pos]  = mx[i, j]; ++pos; }
      }
      return Mul(false, mdimi, mdimj, msubi, msubj, msub, v);
    }

    /// <summary>
    /// Dense array on the left of a variable. The triplets are built the same way.
    /// </summary>
    public static Expression Mul(double[,] mx, Variable v) {
      int mdimi = mx.GetLength(0);
      int mdimj = mx.GetLength(1);
      int len = mdimi*mdimj;
      int[]    msubi = new int[len], msubj = new int[len];
      double[] msub  = new double[len];
      int pos = 0;

      for (int i = 0, i_max = mx.GetLength(0); i < i_max; ++i)
      {
        for (int j = 0, j_max = mx.GetLength(1); j < j_max; ++j) {
          msubi[pos] = i;
          msubj[pos] = j;
          msub[pos]  = mx[i, j];
          ++pos;
        }
      }

      return Mul(true, mdimi, mdimj, msubi, msubj, msub, v);
    }

    /// <summary>
    /// NumNonzeros is cast to int to size the triplet buffers.
    /// </summary>
    public static Expression Mul(Variable v, Matrix mx) {
      int    mdimi = mx.NumRows(), mdimj = mx.NumColumns(), mnumnz = (int)mx.NumNonzeros();
      double[] msub  = new double[mnumnz];
      int[]    msubi = new int[mnumnz], msubj = new int[mnumnz];
      mx.GetDataAsTriplets(msubi,msubj,msub);
      return Mul(false, mdimi, mdimj, msubi, msubj, msub, v);
    }

    public static Expression Mul(Matrix mx, Variable v) { 
      int    mdimi = mx.NumRows(), mdimj = mx.NumColumns(), mnumnz = (int)mx.NumNonzeros();
      double[] msub  = new double[mnumnz];
      int[]    msubi = new int[mnumnz], msubj = new int[mnumnz];
      mx.GetDataAsTriplets(msubi,msubj,msub);
      return Mul(true, mdimi, mdimj, msubi, msubj, msub, v);
    }

    /// <summary>
    /// Chooses the node from the variable's rank. left is true when the constant multiplies from
    /// the left.
    /// </summary>
    private static Expression Mul(bool left, int mdimi, int mdimj, int[] msubi, int[] msubj, double[] mcof, Variable v) {
      // A scalar variable scales the whole constant.
      if (v.GetND() == 0) {
        return new ExprMulScalarVar(mdimi, mdimj, msubi, msubj, mcof, v);
      }
      else if (v.GetND() == 1) {
        int[] shp = v.GetShape();
        return new ExprReshape(new int[] {left ? mdimi : mdimj},
                                            new ExprMulVar(left, mdimi, mdimj, msubi, msubj, mcof,
                                                          Var.Reshape(v,left ? new int[] {shp[0],1} : new int[] {1,shp[0]})));
      }
      else
        return new ExprMulVar(left,mdimi,mdimj,msubi,msubj,mcof,v);
    }
    
    /// <summary>
    /// Expression times parameter, chosen by ranks in this order: both 2-D; parameter 1-D viewed as
    /// a k×1 column, giving a result of length expr rows; expression 1-D viewed as a 1×n row,
    /// giving a result of length p columns; scalar parameter; scalar expression. When both are
    /// scalar, the scalar-parameter node is chosen. Any other combination, such as two 1-D
    /// operands, raises a DimensionError.
    /// </summary>
    public static Expression Mul(Expression expr, Parameter p) {
      if (p.GetND() == 2 && expr.GetND() == 2)          return new ExprMulParamRight(expr, p);
      else if (p.GetND() == 1 && expr.GetND() == 2)     return new ExprReshape(new int[]{expr.GetDim(0)}, new ExprMulParamRight(expr, p.Reshape(new int[]{p.GetDim(0), 1})));
      else if (p.GetND() == 2 && expr.GetND() == 1)     return new ExprReshape(new int[]{p.GetDim(1)}, new ExprMulParamRight (new ExprReshape(new int[]{1, expr.GetDim(0)}, expr), p));
      else if (p.GetND() == 0)     return new ExprMulParamScalar(p, expr);
      else if (expr.GetND() == 0)     return new ExprMulParamScalarExpr(p, expr);
      else throw new DimensionError("Invalid operand dimensions for multiplication");
    }

    /// <summary>
    /// Mirror image of the overload above. A 1-D parameter becomes a 1×k row and the result has
    /// length expr columns. A 1-D expression becomes an n×1 column and the result has length p
    /// rows.
    /// </summary>
    public static Expression Mul(Parameter p, Expression expr) {
      if (p.GetND() == 2 && expr.GetND() == 2) return new ExprMulParamLeft(p, expr);
      else if (p.GetND() == 1 && expr.GetND() == 2) return new ExprReshape(new int[] {expr.GetDim(1)}, new ExprMulParamLeft(p.Reshape(new int[]{1, p.GetDim(0)}), expr));
      else if (p.GetND() == 2 && expr.GetND() == 1) return new ExprReshape(new int[] {p.GetDim(0)}, new ExprMulParamLeft(p,new ExprReshape(new int[] {expr.GetDim(0), 1}, expr)));
      else if (p.GetND() == 0) return new ExprMulParamScalar(p,expr);
      else if (expr.GetND()== 0) return new ExprMulParamScalarExpr(p, expr);
      else throw new DimensionError("Invalid operand dimensions for multiplication");
    }
    
    /// <summary>
    /// Inner product of a 2-D expression with a matrix of identical shape.
    /// </summary>
    public static Expression Dot(Expression e, Matrix m) {
      int[] shp = e.GetShape();
      if (shp.Length != 2 || m.Dimi != shp[0] || m.Dimj != shp[1])
        throw new DimensionError("Mismatching operand shapes");
      
      long mnumnz = m.NumNonzeros();
      if (!m.IsSparse()) {
        int i = 0;
        // In the dense case the positions are 0 to nnz-1, paired in order with the matrix's data
        // array.
        long[] inst = new long[mnumnz - 0];
        {
          for (long i_ = (long)(0), len_i = (long)(mnumnz); i_ < len_i; ++i_) {
            inst[i] = i_;
            ++i;
          }
        }

        double[] cof = m.GetDataAsArray();
        return new ExprInner(e, inst, cof);
      }
      else {
        int[] subi = new int[mnumnz];
        int[] subj = new int[mnumnz];
        double[] subv = new double[mnumnz];
        m.GetDataAsTriplets(subi, subj, subv);
        int mdimj = m.NumColumns();

        int count = 0;
        long[] inst = new long[subi.Length - 0];
        {
          // In the sparse case each nonzero gets its row-major position, computed in long.
          // Example: in a 2×3 matrix, entry (1,2) gives 1*3+2 = 5.
          for (int i = 0, len_i = subi.Length; i < len_i; ++i) { inst[count++] = (long)subi[i] * mdimj + subj[i]; }
        }


        return new ExprInner(e, inst, subv);
      }
    }
    
    /// <summary>
    /// Inner product with a dense 2-D array of exactly the expression's shape. Every entry is used,
    /// including zeros.
    /// </summary>
    public static Expression Dot(Expression e, double[,] c2) {
      int[] shp = e.GetShape();
      if (2 != shp.Length) { throw new DimensionError("Mismatching operand shapes"); }
      if (shp[0] != c2.GetLength(0) || shp[1] != c2.GetLength(1)) {
        throw new DimensionError("Mismatching operand shapes");
      }

      int ci = 0;
      // Positions 0 to rows*cols-1. The count is an int product of the two lengths.
      long[] inst = new long[c2.GetLength(0) * c2.GetLength(1) - 0];
      {
         for (long i_ = (long) (0), len_i = (long) (c2.GetLength(0) * c2.GetLength(1)); i_ < len_i; ++i_) {
          inst[ci] = i_;
          ++ci;
        }
      }

      int ntnz_cof = 0;

      // Values copied row-major, so cof[k] pairs with position k.
      double[] cof = new double[1024];
      {
        for (int i_ = (int) (0), len_i = c2.GetLength(0); i_ < len_i; ++i_)
        {
          for (int j = (int) (0), len_j = c2.GetLength(1); j < len_j; ++j) {
            if (ntnz_cof >= cof.Length) {
              double[] tmp = new double[cof.Length * 2];
              System.Array.Copy(cof, 0, tmp, 0, cof.Length);
              cof = tmp;
            }

            cof[ntnz_cof] = c2[i_, j];
            ++ntnz_cof;
          }
        }
      }

      if (cof.Length > ntnz_cof) {
        double[] tmp = new double[ntnz_cof];
        System.Array.Copy(cof, 0, tmp, 0, ntnz_cof);
        cof = tmp;
      }

      return new ExprInner(e, inst, cof);
    }

    /// <summary>
    /// Inner product with a sparse array. The rank and every dimension must match exactly.
    /// </summary>
    public static Expression Dot(Expression e, NDSparseArray nda) {
      int[] shp = e.GetShape();
      if (nda.Dims.Length != shp.Length)
        throw new DimensionError("Mismatching operand shapes");
      for (int i = 0, i_max = shp.Length; i < i_max; ++i)
        if (nda.Dims[i] != shp[i]) throw new DimensionError("Mismatching operand shapes");
      return new ExprInner(e, nda.Inst, nda.Cof);
    }

    /// <summary>
    /// Inner product with a plain vector.
    /// </summary>
    public static Expression Dot(Expression e, double[] c1) {
      int[] shp = e.GetShape();
      // A higher-rank expression with the same element count is accepted only if at most one
      // dimension exceeds 1, and it is then flattened. Example: shape {1,5} with 5 values has k=1
      // and is reshaped to {5}. Shape {2,3} with 6 values has k=2 and is rejected.
      if (e.GetSize() == c1.Length && shp.Length > 1) {
        int k = 0;
        for (int i = 0, i_max = shp.Length; i < i_max; ++i) {
          if (shp[i] > 1) ++k;
        }
        if (k > 1) {
          throw new DimensionError("Mismatching operand shapes");
        }
        return new ExprInner(new ExprReshape(new int[] {(int)e.GetSize()},e), c1);
      }
      // Every other case goes straight to ExprInner, which receives the vector as given.
      return new ExprInner(e,c1);
    }

    /// <summary>
    /// The reversed-operand forms delegate with the operands swapped, since the inner product is
    /// symmetric.
    /// </summary>
    public static Expression Dot(Matrix m, Expression e)
    {
      return Dot(e,m);
    }
    public static Expression Dot(NDSparseArray nda, Expression e)
    {
      return Dot(e,nda);
    }
    public static Expression Dot(double[,] c2, Expression e)
    {
      return Dot(e,c2);
    }
    public static Expression Dot(double[] c1, Expression e)
    {
      return Dot(e,c1);
    }

    /// <summary>
    /// Both operand orders build the same node, with the parameter first.
    /// </summary>
    public static Expression Dot(Expression e, evnerel.fusion.Parameter p) {
      return new ExprDotParam(p, e);
    }

    public static Expression Dot(Parameter p, Expression e) {
      return new ExprDotParam(p, e);
    }

    /// <summary>
    /// Outer product of a parameter vector and an expression vector. Each may be 1-D or a k×1
    /// column.
    /// </summary>
    public static Expression Outer(Parameter p, Expression e) {
      {
        int[] shp = e.GetShape();
        
        // Rejects the expression unless it is 1-D, or 2-D with a single column.
        if (shp.Length != 1 && (shp.Length!=2 || shp.Length==2 && shp[1] != 1 )) {
          throw new DimensionError("Expression argument must be one-dimensional");
        }
      }
      
      {
        int[] shp = p.GetShape();
        if (p.GetND() != 1 &&
            (p.GetND()!=2 || p.GetND()==2 && shp[1]!=1))
         throw new DimensionError("Parameter argument must be one-dimensional");
      }
      
      // The parameter becomes a k×1 column and the expression a 1×n row, so the product is k×n.
      // GetShape()[0] is n for both accepted shapes.
      return Mul(p.Reshape(new int[]{p.GetDim(0), 1}), Reshape(e, 1, e.GetShape()[0]) );
    }

    /// <summary>
    /// Expression first: the expression becomes an n×1 column and the parameter a 1×k row, giving
    /// n×k.
    /// </summary>
    public static Expression Outer(Expression e, Parameter p) {
      {
        int[] shp = e.GetShape();
        if (e.GetND() != 1 && (e.GetND() != 2 || e.GetND() == 2 && shp[1] != 1))
          {throw new DimensionError("Expression argument must be one-dimensional");}
      }

      {
        int[] shp = p.GetShape();
        if (p.GetND() != 1 && (p.GetND() != 2 || p.GetND() == 2 && shp[1] != 1))
          {throw new DimensionError("Parameter argument must be one-dimensional");}
      }

      return Mul(Reshape(e, e.GetShape()[0], 1), p.Reshape(new int[]{1, p.GetDim(0)}));
    }

    /// <summary>
    /// Outer product of a column matrix and an expression vector.
    /// </summary>
    public static Expression Outer(Matrix m, Expression e) {
      {
        int[] shp = e.GetShape();
        
        if (shp.Length != 1 &&
            (shp.Length!=2 || shp.Length==2 && shp[1]!=1 ))
        {
          throw new DimensionError("Expression argument must be one-dimensional");
        }
      }

      // The matrix must have exactly one column. It multiplies the expression viewed as a 1×n row.
      if (m.Dimj != 1) {throw new DimensionError("Constant matrix must be a column-vector");}
      return Mul(m, Reshape(e, 1, e.GetShape()[0]) );
    }

    /// <summary>
    /// The expression becomes an n×1 column and multiplies the transpose of the k×1 matrix, giving
    /// n×k.
    /// </summary>
    public static Expression Outer(Expression e, Matrix m) {
      {
        int[] shp = e.GetShape();
        if (e.GetND() != 1 && (e.GetND() != 2 || e.GetND() == 2 && shp[1] != 1))
            { throw new DimensionError("Expression argument must be one-dimensional"); }
      }

      if (m.Dimj != 1) {throw new DimensionError("Constant matrix must be a column-vector"); }
      return Mul(Reshape(e, e.GetShape()[0], 1), m.Transpose());
    }

    /// <summary>
    /// The array becomes a dense a.Length×1 matrix. GetSize equals n for both accepted expression
    /// shapes.
    /// </summary>
    public static Expression Outer(double[] a, Expression e) {
      {
        int[] shp = e.GetShape();
        if (e.GetND() != 1 && (e.GetND() != 2 || e.GetND() == 2 && shp[1] != 1))
          throw new DimensionError("Expression argument must be one-dimensional");
      }
      return Mul(Matrix.Dense(a.Length,1,a),Reshape(e,1,(int)e.GetSize()));
    }

    /// <summary>
    /// The expression as an n×1 column times the array as a 1×a.Length row.
    /// </summary>
    public static Expression Outer(Expression e, double[] a) {
      {
        int[] shp = e.GetShape();
        if (e.GetND() != 1 && (e.GetND() != 2 || e.GetND() == 2 && shp[1] != 1))
          throw new DimensionError("Expression argument must be one-dimensional");
      }
      return Mul(Reshape(e,(int)e.GetSize(),1),Matrix.Dense(1,a.Length,a));
    }
    
    /// <summary>
    /// Builds an explicit Expr for the outer product of expression rows (einst, eptrb, esubj, ecof,
    /// ebfix) with sparse vector entries a placed at indices sub. Each output row copies one input
    /// row's nonzeros scaled by one a[c]. The shape is edim×dim, or dim×edim when transpose is set.
    /// </summary>
    private static Expression Outer_(int edim,
                                long[] eptrb,
                                long[] esubj,
                                double[] ecof,
                                double[] ebfix,
                                long[] einst,
                                double[] a, int[] sub, int dim, bool transpose) {
      int[] shp = transpose ? Set.Make(dim, edim) : Set.Make(edim, dim);
      // One output row for every pair of an input row and a vector entry.
      int numelm = a.Length * einst.Length;
      long[] o_ptrb = new long[numelm + 1];
      long[] o_subj = new long[a.Length * esubj.Length];
      double[] o_cof = new double[a.Length * esubj.Length];
      // The constant terms stay null when the input has none. Otherwise each is scaled like the
      // coefficients.
      double[] o_bfix = (ebfix != null) ? new double[numelm] : null;
      long[] o_inst = new long[numelm];
      // Total input nonzeros, used as the block size in the transpose branch.
      int lenh = (int)eptrb[eptrb.Length-1];
      
      if (!transpose) {
        long j = 0;
        long k = 0;

        // Rows are ordered by input row, then by vector entry. Row-major positions then increase
        // when einst and sub both increase.
        for (int i = 0, i_max = einst.Length; i < i_max; ++i ) {
          long colsize = eptrb[i+1] - eptrb[i];
          
          for (int c = 0, j_max = a.Length; c < j_max; ++c) {

            // Example: einst {0,2}, dim 3, sub {1} gives positions 0*3+1 = 1 and 2*3+1 = 7.
            o_inst[(int)j] = einst[i] * dim + sub[c];
            o_ptrb[(int)j + 1] = o_ptrb[(int)j] + colsize;
            ++j;
            // Copies input row i's nonzeros with every coefficient multiplied by a[c]. k keeps
            // running across all output rows.
            for (long l = eptrb[i], iend = eptrb[i+1]; l != iend; ++l, ++k) {
              o_subj[(int)k] = esubj[(int)l];
              o_cof[(int)k] = ecof[(int)l] * a[c];
            }
          }
        }

        if (o_bfix != null) {
          int pos = 0;
          // Walks rows in the same i-then-c order as above, so pos matches the output row index.
          for (int i = 0, i_max = einst.Length; i < i_max; ++i) {
            for (int c=0, n_c = a.Length; c < n_c; ++c, ++pos) {
              o_bfix[pos] = a[c] * ebfix[i];
            }
          }
        }
      }
      else {
        long j = 0;
        long k = 0;
        // Transposed layout: rows are ordered by vector entry, then by input row. Each entry c
        // therefore owns a contiguous copy of the whole input nonzero block.
        for (int c = 0, j_max = a.Length; c < j_max; ++c) {
          evnerel.fusion.Utils.Tools.Arraycopy(esubj,0,o_subj,k,lenh);
          for (int i_ = 0, len_i = lenh; i_ < len_i; ++i_) o_cof[k + i_] = ecof[i_]*a[c];
          for (int i = 0, i_max = einst.Length; i < i_max; ++i)
          {
            long colsize = eptrb[i+1]-eptrb[i];
            // Example: edim 4, einst {0,2}, sub {1} gives positions 1*4+0 = 4 and 1*4+2 = 6.
            o_inst[(int)j] = sub[c] * edim + einst[i];
            o_ptrb[(int)j + 1] = o_ptrb[(int)j] + colsize;
            ++j;
          }
          k+=lenh;
        }

        if (o_bfix != null) {
          int pos=0;
          // Constant terms follow the same c-then-i order as the rows.
          for (int c = 0, j_max = a.Length; c < j_max; ++c) {
            double ac=a[c];
            for (int i = 0, i_max = einst.Length; i < i_max; ++i, ++pos)
              o_bfix[pos] = ebfix[i] * ac;
          }
        }
      }

      // Goes through the checked public constructor, so the assembled arrays are validated.
      return new Expr(o_ptrb, o_subj, o_cof, o_bfix, shp, o_inst);
    }
    
    /// <summary>
    /// Builds an explicit Expr for the outer product of a variable vector of length vdim with
    /// vector entries a at indices sub. Every output row has exactly one nonzero: element i of the
    /// variable with coefficient a[c].
    /// </summary>
    private static Expression Outer_(Variable v, int vdim, double[] a, int[] sub, int dim, bool transpose) {
      int[] shp = transpose ? Set.Make(dim, vdim) : Set.Make(vdim, dim);

      // When a covers every index (dim == a.Length), the rows are dense and inst stays null.
      // Otherwise each row needs an explicit position.
      long[] o_inst = (dim == a.Length) ? null : new long[a.Length*vdim];
      // Constant terms are left at zero.
      double[] o_bfix = new double[a.Length*vdim];
      double[] o_cof = new double[a.Length*vdim];
      long[] o_subj = new long[a.Length*vdim];
      long[] o_ptrb = new long[a.Length*vdim+1];

      if (dim == a.Length) {
        long nnz = 0;
        // Row order is i then c, matching row-major order of the vdim×dim shape. The transposed
        // case loops c then i for the dim×vdim shape.
        if (!transpose) {
          for (int i = 0,i_max=vdim; i<i_max; ++i) {
            for (int c = 0,j_max=dim; c<j_max; ++c) {
              // Row r ends at r+1 because each row holds one entry. o_ptrb[0] stays at its default
              // of 0.
              o_ptrb[(int)(nnz+1)] = nnz+1;
              o_subj[(int)nnz] = i;
              o_cof[(int)nnz] = a[c];
              ++nnz;
            }
          }
        }
        else
          for (int c = 0,i_max=dim; c<i_max; ++c) {
            for (int i = 0,j_max=vdim; i<j_max; ++i) {
              o_ptrb[(int)(nnz+1)] = nnz+1;
              o_subj[(int)nnz] = i;
              o_cof[(int)nnz] = a[c];
              ++nnz;
            }
          }
      }
      else {
        long nnz = 0;
        if (!transpose) {
          for (int i = 0, i_max=vdim; i<i_max; ++i)
          for (int c = 0, j_max=a.Length; c<j_max; ++c) {
            o_ptrb[(int)(nnz+1)] = nnz+1;
            o_subj[(int)nnz] = i;
            o_cof[(int)nnz] = a[c];
            // Example: vdim 2, dim 3, sub {0,2} gives positions 0, 2, 3, 5.
            o_inst[(int)nnz] = i*dim + sub[c];
            ++nnz;
          }
        }
        else
        for (int c = 0, i_max=a.Length; c<i_max; ++c) {
          for (int i = 0, j_max = vdim; i<j_max; ++i) {
            o_ptrb[(int)(nnz+1)] = nnz+1;
            o_subj[(int)nnz] = i;
            o_cof[(int)nnz] = a[c];
            // Transposed example with the same inputs: sub[c]*vdim+i gives positions 0, 1, 4, 5.
            o_inst[(int)nnz] = sub[c]*vdim + i;
            ++nnz;
          }
        }
      }
      return new Expr(o_ptrb, o_subj, o_cof, o_bfix, shp, o_inst);
    }

    /// <summary>
    /// Block stacking. Each inner array is stacked along dimension 1, and the resulting rows are
    /// stacked along dimension 0. Example: {{A,B},{C,D}} becomes vstack(hstack(A,B), hstack(C,D)).
    /// </summary>
    public static Expression Stack(Expression[][] exprs) {
      //perform sanity checks
      if (exprs == null) {throw new System.ArgumentNullException("Argument exprs may not be null");}
      {
        // Null checks cover the outer array, each inner array, and each element.
        for (int i = 0, n_i = exprs.Length; i < n_i; ++i) {
          Expression[] es = exprs[i];
          if (es == null) 
            {throw new System.ArgumentNullException("Arguments for stack may not be null");}
          for (int j = 0; j < es.Length; ++j) {
            if (es[j] == null)  
              throw new System.ArgumentNullException("Arguments for stack may not be null");
          }
        }
      }

      Expression[] expr = new Expression[exprs.Length];
      {
        for (int i = 0, len_i = exprs.Length; i < len_i; ++i) { expr[i] = Stack_(exprs[i], 1); }
      }

      return Stack_(expr, 0);
    }

    /// <summary>
    /// Scalar arguments become rank-0 constants. Promote pads them to match the other operands.
    /// </summary>
    public static Expression Vstack(double a1, double a2,double a3) { return Stack_(new Expression[] { ConstTerm(a1), ConstTerm(a2), ConstTerm(a3)}, 0); }
    public static Expression Vstack(double a1, double a2, Expression e3) { return Stack_(new Expression[] { ConstTerm(a1), ConstTerm(a2), e3 }, 0); }
    public static Expression Vstack(double a1, Expression e2, double a3) { return Stack_(new Expression[] { ConstTerm(a1), e2, ConstTerm(a3) }, 0); }
    public static Expression Vstack(double a1, Expression e2, Expression e3) { return Stack_(new Expression[] { ConstTerm(a1), e2, e3}, 0); }
    public static Expression Vstack(Expression e1, double a2, double a3) { return Stack_(new Expression[] { e1, ConstTerm(a2), ConstTerm(a3) }, 0); }
    public static Expression Vstack(Expression e1, double a2, Expression e3) { return Stack_(new Expression[] { e1, ConstTerm(a2), e3 }, 0); }
    public static Expression Vstack(Expression e1, Expression e2, double a3) { return Stack_(new Expression[] { e1,e2, ConstTerm(a3) }, 0); }
    public static Expression Vstack(Expression e1, Expression e2, Expression e3) { return Stack_(new Expression[] { e1, e2, e3 }, 0); }
    public static Expression Vstack(double a1, Expression e2) { return Stack_(new Expression[] { ConstTerm(a1), e2 }, 0); }
    public static Expression Vstack(Expression e1, double a2) { return Stack_(new Expression[] { e1, ConstTerm(a2) }, 0); }
    public static Expression Vstack(Expression e1, Expression e2) { return Stack_(new Expression[] { e1, e2 }, 0); }

    /// <summary>
    /// Unlike the fixed-arity overloads above, this one rejects null elements.
    /// </summary>
    public static Expression Vstack(Expression[] exprs) {
      if (exprs == null) {throw new System.ArgumentNullException("Argument exprs may not be null");}
      {
        for (int i = 0, n_i = exprs.Length; i < n_i; ++i) {
          if (exprs[i] == null) { throw new System.ArgumentNullException("Arguments for vstack may not be null"); }
        }
      }

      return Stack_(exprs, 0);
    }

    /// <summary>
    /// The three-expression form checks its arguments for null. The mixed forms below do not.
    /// </summary>
    public static Expression Hstack(Expression e1,Expression e2, Expression e3) {
      if (e1 == null || e2 == null || e3 == null) {
        throw new System.ArgumentNullException("Arguments e1, e2 and e3 may not be null");
      }
      return Stack_(new Expression[] {e1, e2, e3}, 1);
    }

    public static Expression Hstack(Expression e1, Expression e2,double a3) { return Stack_(new Expression[] { e1, e2, ConstTerm(a3)}, 1); }
    public static Expression Hstack(Expression e1, double a2, Expression e3) { return Stack_(new Expression[] { e1, ConstTerm(a2), e3 }, 1); }
    public static Expression Hstack(Expression e1, double a2, double a3) { return Stack_(new Expression[] { e1, ConstTerm(a2), ConstTerm(a3) }, 1); }
    public static Expression Hstack(double a1, Expression e2, Expression e3) { return Stack_(new Expression[] { ConstTerm(a1), e2, e3 }, 1); }
    public static Expression Hstack(double a1, Expression e2, double a3) { return Stack_(new Expression[] { ConstTerm(a1), e2, ConstTerm(a3) }, 1); }
    public static Expression Hstack(double a1, double a2, Expression e3) { return Stack_(new Expression[] { ConstTerm(a1), ConstTerm(a2), e3 }, 1); }
    public static Expression Hstack(double a1,Expression e2) { return Stack_(new Expression[] { ConstTerm(a1), e2 }, 1); }
    public static Expression Hstack(Expression e1, double a2) { return Stack_(new Expression[] { e1, ConstTerm(a2) }, 1); }
    public static Expression Hstack(Expression e1, Expression e2) { return Stack_(new Expression[] { e1, e2 }, 1); }

    /// <summary>
    /// Stacks along dimension 1 after null checks.
    /// </summary>
    public static Expression Hstack(Expression[] exprs) {
      if (exprs == null) {throw new System.ArgumentNullException("Argument exprs may not be null");}
      {
        for (int i = 0, n_i =exprs.Length; i < n_i; ++i) {
          if (exprs[i] == null) { throw new System.ArgumentNullException("Arguments for hstack may not be null"); }
        }
      }

      return Stack_(exprs, 1);
    }

    /// <summary>
    /// Stacking along an arbitrary dimension. These overloads pass dim through unchecked.
    /// </summary>
    public static Expression Stack(int dim, Expression e1, Expression e2, Expression e3) { return Stack_(new Expression[] { e1, e2, e3 }, dim); }
    public static Expression Stack(int dim, Expression e1, Expression e2, double a3) { return Stack_(new Expression[] { e1, e2, ConstTerm(a3) }, dim); }
    public static Expression Stack(int dim, Expression e1, double a2, Expression e3) { return Stack_(new Expression[] { e1, ConstTerm(a2), e3 }, dim); }
    public static Expression Stack(int dim, Expression e1, double a2, double a3) { return Stack_(new Expression[] { e1, ConstTerm(a2), ConstTerm(a3) }, dim); }
    public static Expression Stack(int dim, double a1, Expression e2, Expression e3) { return Stack_(new Expression[] { ConstTerm(a1), e2, e3 }, dim); }
    public static Expression Stack(int dim, double a1, Expression e2, double a3) { return Stack_(new Expression[] { ConstTerm(a1), e2, ConstTerm(a3)}, dim); }
    public static Expression Stack(int dim, double a1, double a2, Expression e1) { return Stack_(new Expression[] { ConstTerm(a1), ConstTerm(a2), e1 }, dim); }
    public static Expression Stack(int dim, double a1, Expression e2) { return Stack_(new Expression[] { ConstTerm(a1), e2 }, dim); }
    public static Expression Stack(int dim, Expression e1, double a2) { return Stack_(new Expression[] { e1, ConstTerm(a2) }, dim); }
    public static Expression Stack(int dim, Expression e1, Expression e2) { return Stack_(new Expression[] { e1, e2 }, dim); }
    public static Expression Stack(int dim, Expression[] exprs) { return Stack_(exprs, dim); }
    
    /// <summary>
    /// A single expression is returned unchanged, with no node, no promotion and no check on dim.
    /// </summary>
    private static Expression Stack_(Expression[] exprs, int dim) {
      if (exprs.Length == 1)
        return exprs[0];
      else
        return new ExprStack(Promote(exprs,dim), dim);
    }

    /// <summary>
    /// Pads lower-rank operands with trailing size-1 dimensions, up to the largest rank or dim,
    /// whichever is bigger. Example: stacking two scalars along dimension 1 raises maxdim from 0 to
    /// 1, so both are reshaped to {1}.
    /// </summary>
    private static Expression[] Promote(Expression[] exprs, int dim) {
      int num_exprs = exprs.Length;
      int[] nd = new int[num_exprs];
      {
        for (int i_ = 0, len_i = num_exprs; i_ < len_i; ++i_) { nd[i_] = exprs[i_].GetND(); }
      }

      int maxdim=nd[0];
      int mindim=nd[0];

      for (int i = 1, i_max = num_exprs; i < i_max; ++i) {
        if (nd[i] < mindim) {mindim = nd[i];}
        if (nd[i] > maxdim) {maxdim = nd[i];}
      }
      // Lets stacking along a new trailing dimension give every operand that dimension.
      if (maxdim < dim) {maxdim = dim;}

      // If every operand already has rank maxdim, the input array itself is returned.
      if (mindim < maxdim) {
        Expression[] fixed_exprs = new Expression[num_exprs];
        int[] newshape = new int[maxdim];
        //promote to maxdim
        for (int i = 0, i_max = num_exprs; i < i_max; ++i) {
          // Operands that already have the target rank are kept as they are.
          if (exprs[i].GetND() == maxdim) {fixed_exprs[i] = exprs[i];}
          else {
            int[] oldshape = exprs[i].GetShape();
            {
              for (int j = (int) (0), len_j = oldshape.Length; j < len_j; ++j) { newshape[j] = oldshape[j]; }
            }

            {
              // Example: a 1-D {3} stacked with a 2-D {3,2} gets the new shape {3,1}.
              for (int j = (int) (oldshape.Length), len_j = maxdim; j < len_j; ++j) { newshape[j] = 1; }
            }

            fixed_exprs[i] = new ExprReshape(newshape, exprs[i]);
          }
        }

        return fixed_exprs;
      }
      else
        return exprs;
    }

    public static Expression Repeat(Variable x, int n, int d) {return Repeat(x.AsExpr(),n,d); }
    
    /// <summary>
    /// Repeats an expression n times along dimension d. n must be positive, and d can be any
    /// existing dimension or one past the last.
    /// </summary>
    public static Expression Repeat(Expression e, int n, int d) {
      if (n <= 0) throw new DimensionError("Cannot repeat Expression 0 or less times");
      {
        if (d < 0 || d > e.GetND())
          throw new DimensionError("Invalid stacking dimension");
        // When d equals the rank, a trailing size-1 dimension is added first. Example: shape {3}
        // with d=1 is reshaped to {3,1} and then repeated along dimension 1.
        if (d == e.GetND()) {
          int[] tmp_shp = new int[d+1];

          for (int i = 0; i != d; ++i) { tmp_shp[i] = e.GetDim(i); }
          tmp_shp[d] = 1;
          return new ExprRepeat(Reshape(e,tmp_shp),d,n);
        }
        return new ExprRepeat(e,d,n);
      }
    }

    /// <summary>
    /// Plain sum of the expressions, as a weighted sum with every weight 1. No shape or null checks
    /// happen here.
    /// </summary>
    public static Expression Add(Expression[] exps) {
      int ei = 0;
      double[] ws = new double[exps.Length];
      {
        for (int i_ = 0, len_i = exps.Length; i_ < len_i; ++i_) {
          ws[ei] = 1;
          ++ei;
        }
      }

      return new ExprWSum(exps, ws);
    }

    /// <summary>
    /// Sums variables directly into an explicit Expr. Every element position gets one row that
    /// lists each variable element found there, with coefficient 1 and constant 0.
    /// </summary>
    public static Expression Add(Variable[] vs) {
      if (vs == null) {throw new System.ArgumentNullException("Argument vs may not be null");}
      // An empty array gives an expression of shape {0}, with ptrb {0} and no entries.
      if (vs.Length == 0) {return new Expr(new long[]{0}, new long[]{}, new double[]{}, null, Set.Make(0), new long[]{}, 1);}
      // Only the first element is checked for null here.
      if (vs.Length > 0 && vs[0] == null) {throw new System.ArgumentNullException("Argument vs may contain null");}
      int maxnd = vs[0].GetND();
      {
        for (int i_ = 1, n_i = vs.Length; i_ < n_i; ++i_) {
          if (maxnd < vs[i_].GetND()) {maxnd = vs[i_].GetND();}
        }
      }

      // Each variable's shape is padded with trailing 1s to the largest rank, so shapes {3} and
      // {3,1} compare as equal.
      int[,] dims = new int[vs.Length, maxnd];
      {
        for (int i_ = (int) (0), len_i = vs.Length; i_ < len_i; ++i_) {
          int[] shp = vs[i_].GetShape();
          {
            for (int j = (int) (0), len_j = shp.Length; j < len_j; ++j) { dims[i_, j] = shp[j]; }
          }

          {
            for (int j = (int) (shp.Length), len_j = maxnd; j < len_j; ++j) { dims[i_, j] = 1; }
          }
        }
      }

      {
        for (int i_ = (int) (1), len_i = vs.Length; i_ < len_i; ++i_)
        {
          for (int j = (int) (0), len_j = maxnd; j < len_j; ++j) {
            // All padded shapes must equal the first one.
            if (dims[0, j] != dims[i_, j]) { throw new DimensionError("Mismatching operand dimensions"); }
          }
        }
      }

      int dimi = 0;
      int[] dim = new int[maxnd-0];
      {
        for (int i_ = (int) (0), len_i = maxnd; i_ < len_i; ++i_) {
          dim[dimi] = (int) dims[0, i_];
          ++dimi;
        }
      }

      int numrep = 1;
      // Number of output rows: the product of the common dimensions.
      for (int i = 0, i_max = maxnd; i < i_max; ++i ) {numrep *= dim[i];}
      int numinst = 0;
      int maxnuminst = 0;

      {
        for (int i_ = (int) (0), len_i = vs.Length; i_ < len_i; ++i_) {
          // NumInst gives how many index entries each variable contributes. The buffers below are
          // sized to the largest of these.
          int vsnuminst = vs[i_].NumInst();
          numinst += vsnuminst;
          maxnuminst = Math.Max(maxnuminst, vsnuminst);
        }
      }

      long[] rhs_ptrb = new long[numrep+1];
      long[] rhs_subj = new long[numinst];
      double[] rhs_cof = new double[numinst];
      {
        int dst2 = 0;
        {
          for (int i_ = (int) (0), len_i = numinst; i_ < len_i; ++i_) {
            // Every nonzero has coefficient 1.
            rhs_cof[dst2] = 1;
            ++dst2;
          }
        }
      }

      double[] rhs_bfix = new double[numrep];
      long[] inst = new long[maxnuminst];
      long[] esubj = new long[maxnuminst];

      {
        for (int i_ = (int) (0), len_i = vs.Length; i_ < len_i; ++i_)
        {
          // As used here, Inst fills each position into inst and the matching variable index into
          // esubj, and returns the count.
          int vsnuminst = vs[i_].Inst(0, inst, 0, esubj);
          {
            // Counting pass: counts entries per position, shifted by one slot so the prefix sum
            // below yields row starts.
            for (int j = (int) (0), len_j = vsnuminst; j < len_j; ++j) { ++rhs_ptrb[inst[j] + 1]; }
          }
        }
      }

      // Prefix sum. Example: two dense variables of shape {2} give counts {0,2,2} and starts
      // {0,2,4}.
      for (int i = 0, i_max = numrep; i < i_max; ++i) {rhs_ptrb[i + 1] += rhs_ptrb[i];}
      {
        for (int i_ = (int) (0), len_i = vs.Length; i_ < len_i; ++i_)
        {
          int vsnuminst = vs[i_].Inst(0, inst, 0, esubj);
          {
            for (int j = (int) (0), len_j = vsnuminst; j < len_j; ++j) {
              // Each row's pointer serves as a write cursor and advances. After the fill, in the
              // example, ptrb holds {2,4,4}, the end of each row.
              rhs_subj[rhs_ptrb[(int) (inst[j])]] = esubj[j];
              ++rhs_ptrb[(int) (inst[j])];
            }
          }
        }
      }

      // Shifts the end pointers back one slot, working from the top down so nothing is overwritten
      // early. This turns the example {2,4,4} back into {0,2,4}.
      for (int i = 0, i_max = numrep; i < i_max; ++i) {rhs_ptrb[numrep - i] = rhs_ptrb[numrep - i - 1];}
      rhs_ptrb[0] = 0;

      // inst is null, so there is one dense row per element. The internal constructor skips
      // validation.
      return new Expr(rhs_ptrb, rhs_subj, rhs_cof, rhs_bfix, dim, null, 1);
    }
    
    /// <summary>
    /// Weighted sum m1*e1 + m2*e2. Operands of equal rank go straight to ExprAdd. Otherwise the
    /// lower-rank operand gets trailing size-1 dimensions. Example: {3} + {3,1} reshapes e1 to
    /// {3,1}.
    /// </summary>
    private static Expression Add_(Expression e1, double m1, Expression e2, double m2) {
      int nd1 = e1.GetND(), nd2 = e2.GetND();

      if (nd1 == nd2) {return new ExprAdd(e1, e2, m1, m2);}
      else
      {
        int[] newdims = new int[Math.Max(nd1,nd2)];

        if (nd1 < nd2) {
          int[] olddims = e1.GetShape();
          {
            for (int i = (int) (0); i < (int) nd1; ++i) { newdims[i] = olddims[i]; }
          }

          {
            for (int i = (int) (nd1), len_i = newdims.Length; i < len_i; ++i) {newdims[i] = 1;}
          }

          return new ExprAdd(new ExprReshape(newdims, e1), e2, m1, m2);
        }
        else {
          int[] olddims = e2.GetShape();
          {
            for (int i = (int) (0); i < (int) nd2; ++i) { newdims[i] = olddims[i]; }
          }

          for (int i = nd2, i_max = newdims.Length; i < i_max; ++i) {newdims[i] = 1;}
          return new ExprAdd(e1, new ExprReshape(newdims, e2), m1, m2);
        }
      }
    }

    /// <summary>
    /// A rank-0 expression is returned as it is. A 1-D expression of length n becomes a 1×n row. A
    /// 2-D expression is wrapped in ExprTranspose. Higher ranks are rejected.
    /// </summary>
    public static Expression Transpose(Expression e) {
      if (e.GetND() == 0) { return e; }
      else if (e.GetND() == 1) {return new ExprReshape (new int[] {1, e.GetDim(0)}, e);}
      else if (e.GetND() == 2) {return new ExprTranspose(e);}
      throw new DimensionError( "Incorrect number of dimensions for transpose" );
    }

    /// <summary>
    /// Element-wise products commute, so both operand orders route to the same helper.
    /// </summary>
    public static Expression MulElm(Matrix m, Expression expr)
    {
      return MulElm_(m,expr);
    }

    public static Expression MulElm(NDSparseArray spm, Expression expr)
    {
      return MulElm_(spm,expr);
    }

    /// <summary>
    /// A dense 2-D array is turned into a Matrix first.
    /// </summary>
    public static Expression MulElm(double[,] a2, Expression expr)
    {
      return MulElm_(Matrix.Dense(a2),expr);
    }

    public static Expression MulElm(double[] a1, Expression expr)
    {
      return MulElm_(a1,expr);
    }

    public static Expression MulElm(Expression expr, Matrix m)
    {
      return MulElm_(m,expr);
    }

    public static Expression MulElm(Expression expr, double[,] a2)
    {
      return MulElm_(Matrix.Dense(a2),expr);
    }

    public static Expression MulElm(Expression expr, double[] a1)
    {
      return MulElm_(a1,expr);
    }

    public static Expression MulElm(Expression expr, NDSparseArray spm)
    {
      return MulElm_(spm,expr);
    }

    /// <summary>
    /// Both operand orders build the same node, with the parameter first.
    /// </summary>
    public static Expression MulElm(Parameter p, Expression expr)
    {
      return new ExprMulParamElem(p,expr);
    }

    public static Expression MulElm(Expression expr, Parameter p)
    {
      return new ExprMulParamElem(p,expr);
    }

    /// <summary>
    /// Differences go through Add_ with weights 1 and -1, the constant converted by ConstTerm and
    /// the left operand kept first.
    /// </summary>
    public static Expression Sub(NDSparseArray n,Expression e2)
    {return Add_(ConstTerm(n),1.0,e2,-1.0);}

    public static Expression Sub(Expression e1,NDSparseArray n)
    {return Add_(e1,1.0,ConstTerm(n),-1.0);}

    public static Expression Sub(Matrix m,Expression e2)
    {return Add_(ConstTerm(m),1.0,e2,-1.0);}

    public static Expression Sub(Expression e1,Matrix m)
    {return Add_(e1,1.0,ConstTerm(m),-1.0);}

    /// <summary>
    /// The scalar constant takes the other operand's shape, so the ranks match in Add_.
    /// </summary>
    public static Expression Sub(double c,Expression e2)
    {return Add_(ConstTerm(e2.GetShape(),c),1.0,e2,-1.0);}

    public static Expression Sub(Expression e1,double c)
    {return Add_(e1,1.0,ConstTerm(e1.GetShape(),c),-1.0);}

    public static Expression Sub(double[,] a2,Expression e2)
    {return Add_(ConstTerm(a2),1.0,e2,-1.0);}

    public static Expression Sub(double[] a1,Expression e2)
    {return Add_(ConstTerm(a1),1.0,e2,-1.0);}

    public static Expression Sub(Expression e1,double[,] a2)
    {return Add_(e1,1.0,ConstTerm(a2),-1.0);}

    public static Expression Sub(Expression e1,double[] a1)
    {return Add_(e1,1.0,ConstTerm(a1),-1.0);}

    public static Expression Sub(Expression e1,Expression e2)
    {return Add_(e1,1.0,e2,-1.0);}

    /// <summary>
    /// Sums of a constant and an expression put the expression first, whichever side the constant
    /// was given on.
    /// </summary>
    public static Expression Add(NDSparseArray n,Expression e2)
    {return Add_(e2,1.0,ConstTerm(n),1.0);}

    public static Expression Add(Expression e1,NDSparseArray n)
    {return Add_(e1,1.0,ConstTerm(n),1.0);}

    public static Expression Add(Matrix m,Expression e2)
    {return Add_(e2,1.0,ConstTerm(m),1.0);}

    public static Expression Add(Expression e1,Matrix m)
    {return Add_(e1,1.0,ConstTerm(m),1.0);}

    /// <summary>
    /// The scalar becomes a constant with the expression's shape before the addition.
    /// </summary>
    public static Expression Add(double c,Expression e2)
    {return Add_(e2,1.0,ConstTerm(e2.GetShape(),c),1.0);}

    public static Expression Add(Expression e1,double c)
    {return Add_(e1,1.0,ConstTerm(e1.GetShape(),c),1.0);}

    public static Expression Add(double[,] a2,Expression e2)
    {return Add_(e2,1.0,ConstTerm(a2),1.0);}

    public static Expression Add(double[] a1,Expression e2)
    {return Add_(e2,1.0,ConstTerm(a1),1.0);}

    public static Expression Add(Expression e1,double[,] a2)
    {return Add_(e1,1.0,ConstTerm(a2),1.0);}

    public static Expression Add(Expression e1,double[] a1)
    {return Add_(e1,1.0,ConstTerm(a1),1.0);}

    public static Expression Add(Expression e1,Expression e2)
    {return Add_(e1,1.0,e2,1.0);}

    /// <summary>
    /// Writes this expression into the result stack. Each row's nonzeros are copied in order. If
    /// any constant term is nonzero, every row gets one extra entry with index 0 that carries its
    /// Bfix value.
    /// </summary>
    public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
    {
      int nrows = Ptrb.Length - 1;
      // Total stored nonzeros, cast to int for the stack's int offsets.
      int nlength_ptrb = (int) Ptrb[Ptrb.Length - 1];

      bool isstructstatic = true;
      {
        // Walks the rows from last to first. The result is true only when every row's constant is
        // exactly 0.0.
        for (int i = (int) (nrows); --i >= 0; ) { isstructstatic = isstructstatic && Bfix[i] == 0.0; }
      }

      // Reserves one extra entry per row for the constant, even in rows whose constant is zero.
      // Example: 2 rows with 2 and 1 nonzeros and bfix {0,3} need 3+2 = 5 entries.
      if (!isstructstatic) {nlength_ptrb += nrows;}
      int ndim = Shape.Length;
      // The last argument tells the stack whether a sparsity array is needed.
      rs.Alloc_expr(ndim,nrows,nlength_ptrb,Inst != null);

      int p_ptr = rs.Ptr_base;
      int p_sub = rs.Nidxs_base;
      int p_cof = rs.Cof_base;
      int p_shp = rs.Shape_base;

      int[] ri32 = rs.I32;
      long[] ri64 = rs.I64;
      double[] rf64 = rs.F64;
      {
        for (int i = (int) (0); i < (int)ndim; ++i) { ri32[p_shp + i] = Shape[i]; }
      }
      // Row i is the element at position Inst[i].
      if (Inst != null)
      {
        for (int i = 0; i < nrows; ++i) { ri64[rs.Sp_base + i] = Inst[i]; }
      }

      // Row offsets in the stack are local, starting from 0.
      ri32[p_ptr + 0] = 0;
      int ptr = 0;
      {
        for (int i = (int) (0); i != (int) nrows; ++i)
        {
          for (long k = Ptrb[i], nk = Ptrb[i + 1]; k != nk; ++k) {
            ri64[p_sub + ptr] = Subj[(int) (k)];
            rf64[p_cof + ptr] = Cof_v[(int) (k)];
            ++ptr;
          }

          // In the example, row 0 ends with (0, 0.0) and row 1 with (0, 3.0), so the offsets
          // become {0,3,5}.
          if (!isstructstatic) {
            ri64[p_sub + ptr] = 0;
            rf64[p_cof + ptr] = Bfix[i];
            ++ptr;
          }

          ri32[p_ptr + (i + 1)] = ptr;
        }
      }
    }

    /// <summary>
    /// Full consistency check of raw expression arrays.
    /// </summary>
    private static void ValidateData(long[]   ptrb, long[] subj,   double[] cof,  double[] bfix, int[] shape, long[] inst)
    {
      if (shape == null) throw new ExpressionError("Array 'shape' in expression is null");
      int num_rows         = ptrb.Length-1;
      long num_nz          = ptrb[ptrb.Length-1];
      int ndim             = shape.Length;
      // Total element count of the shape, accumulated in long.
      long shape_size = 1;
      { 
        for (int i = (int) (0); i < (int) ndim; ++i )
          shape_size *= shape[i];
      }

      if ( ptrb.Length < 1 )
        throw new ExpressionError("Array 'ptrb' in expression has wrong size");
      // subj and cof must both hold exactly the number of nonzeros given by the last row pointer.
      if ( num_nz != subj.Length )
        throw new ExpressionError("Array 'subj' in expression has wrong size");
      if ( num_nz != cof.Length  )
        throw new ExpressionError("Array 'cof' in expression has wrong size");
      // bfix is required here and needs exactly one entry per row.
      if ( bfix == null || num_rows != bfix.Length )
        throw new ExpressionError("Array 'bfix' in expression has wrong length");
      // inst is treated as sparse only when it is shorter than the element count. Example: shape
      // {2,3} has 6 elements, so an inst of length 4 takes this path and requires 4 rows.
      if ( inst != null && inst.Length < shape_size )
      {
        if (inst.Length != ptrb.Length-1) throw new ExpressionError("Array 'inst' in expression has wrong length");
        if (inst.Length > 0)
        {
          if (inst[0] < 0 || inst[0] >= shape_size)
            throw new ExpressionError("Array 'inst' contains an invalid index");
          bool validinst = true;
          long instmax = shape_size;
          // Every later position must stay in range and be strictly greater than the one before
          // it.
          for (int i = 1, n_i = inst.Length; i < n_i; ++i)
            validinst = validinst 
              && (inst[i] >= 0) 
              && (inst[i] < instmax)
              && (inst[i] > inst[i-1]);
          if (!validinst) throw new ExpressionError("Invalid array 'inst'");
        }
      }
      else if ( shape_size != ptrb.Length-1 )
        throw new ExpressionError("Array 'ptrb' in expression has wrong length");

      // Row pointers must start at 0 and never decrease.
      if (ptrb[0] != 0) throw new ExpressionError("Invalid 'ptrb' argument in expression");
      bool validptrb = true;
      for (int i = 0; i < num_rows; ++i) 
        validptrb = validptrb && !(ptrb[i]>ptrb[i+1]);
      if (!validptrb) throw new ExpressionError("Invalid 'ptrb' argument in expression");
    }

    /// <summary>
    /// The model is taken from the first variable. A null or empty array gives null.
    /// </summary>
    private static Model ExtractModel(Variable[] v)
    {
      if (v!=null && v.Length!=0) return v[0].GetModel();
      return null;
    }

  }
}
