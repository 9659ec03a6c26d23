using evnerel.fusion.Utils;


namespace evnerel.fusion
{
  /// <summary>
  /// Functions for constructing parameter objects.
  /// 
  /// </summary>
  public class Param
  {



    /// <summary>
    /// Construct an array-valued parameter from a single parameter.
    /// 
    /// 
    /// This function will create a parameter <em>parameter</em> satisfying
    /// <paramref name="parameter" />[i<sub>1</sub>,...,i<sub>dim</sub>,...i<sub>n</sub>] = p.
    /// </summary>
    /// <param name="p">A scalar parameter.</param>
    /// <param name="n">The number of copies.</param>
    /// <param name="dim">The dimension to stack on.</param>
    /// <returns>A new parameter formed by stacking copies.</returns>
    ///
    /// 
    public static Parameter Repeat(Parameter p, int n, int dim)
    {
      // A negative n gives an empty array rather than an exception here; the stacking call then
      // receives no operands.
      Parameter[] ps = new Parameter[n > 0 ? n : 0];
      for (int i = 0; i < n; ++i)
        ps[i] = p;
      return Stack(dim, ps);
    }


    /// <summary>
    /// Stack parameters along dimension dim such that
    /// 
    /// resA[i<sub>1</sub>, ... , i<sub>dim</sub>, ..., i<sub>n</sub>] = Ai[i<sub>1</sub>, ... , i<sub>dim</sub>, ..., i<sub>n</sub>]
    /// where Ai is the i'th parameter operand i.e. one of p1, p2, .., pN and resA is the result.
    /// 
    /// If operands p1, ..., pK are p1 = shape (10,20,5), p2 = shape (10,_,30)  and p3 = shape (5),
    /// and the stacking dimension dim=1
    /// 
    /// then resA will have shape (10,0+20+0,30) with ranges [0-10) for [0-20) for [0-30)
    /// and resA[i,j,k] = p1[i,j,k] if 0 &lt;= j &lt; 20
    /// p2[i,j-20,k] if 20 &lt;= j &lt; 20
    /// p3[k] if j==20.
    /// </summary>
    /// 
    /// <param name="dim">The dimension to stack on.</param>
    /// <param name="p1">Input parameters i.e A1</param>
    /// <param name="p2">Input parameters i.e A2</param>
    /// <param name="p3">Input parameters i.e A3</param>
    /// <returns>The stacked array A as a parameter</returns>
    ///
    /// 
    public static Parameter Stack(int dim, Parameter p1, Parameter p2, Parameter p3)
    {
      return Dstack(new Parameter[] {p1, p2, p3}, dim);
    }


    /// <summary>
    /// Stack parameters along dimension dim such that
    /// <para>
    /// resA[i<sub>1</sub>, ... , i<sub>dim</sub>, ..., i<sub>n</sub>] = Ai[i<sub>1</sub>, ... , i<sub>dim</sub>, ..., i<sub>n</sub>]
    /// where Ai is the i'th parameter operand i.e. one of p1, p2, .., pN and resA is the result.
    /// </para>
    /// If operands p1, ..., pK are p1 = shape (10,20,5), p2 = shape (10,_,30)  and p3 = shape (5),
    /// and the stacking dimension dim=1
    /// <para>
    /// then resA will have shape (10,0+20+0,30) with ranges [0-10) for [0-20) for [0-30)
    /// and resA[i,j,k] = p1[i,j,k] if 0 &lt;= j &lt; 20,
    /// p2[i,j-20,k] if 20 &lt;= j &lt; 20,
    /// p3[k] if j==20.
    /// </para>
    /// 
    /// </summary>
    /// <param name="dim">The dimension to stack on.</param>
    /// <param name="p1">Input parameters i.e A1</param>
    /// <param name="p2">Input parameters i.e A2</param>
    /// <returns>The stacked parameter array</returns>
    ///
    /// 
    public static Parameter Stack(int dim, Parameter p1, Parameter p2)
    {
      return Dstack(new Parameter[] {p1, p2}, dim);
    }


    /// <summary>
    /// Stack parameters along dimension dim such that
    /// <para>
    /// resA[i<sub>1</sub>, ... , i<sub>dim</sub>, ..., i<sub>n</sub>] = Ai[i<sub>1</sub>, ... , i<sub>dim</sub>, ..., i<sub>n</sub>]
    /// where Ai is the i'th parameter operand i.e. one of p1, p2, .., pN and resA is the result.
    /// </para>
    /// If operands p1, ..., pK are p1 = shape (10,20,5), p2 = shape (10,_,30)  and p3 = shape (5),
    /// and the stacking dimension dim=1
    /// <para>
    /// then resA will have shape (10,0+20+0,30) with ranges [0-10) for [0-20) for [0-30)
    /// and resA[i,j,k] = p1[i,j,k] if 0 &lt;= j &lt; 20,
    /// p2[i,j-20,k] if 20 &lt;= j &lt; 20,
    /// p3[k] if j==20.
    /// </para>
    /// 
    /// </summary>
    /// <param name="dim">The dimension to stack on.</param>
    /// <param name="p">Input parameters</param>
    /// <returns>The stacked parameter array</returns>
    ///
    /// 
    public static Parameter Stack(int dim, Parameter[] p)
    {
      return Dstack(p, dim);
    }


    /// <summary>
    /// Stack a bunch of arrays along the n,n+1 dimensions where n is the
    /// order of the input arrays, given that we have a 2-dimensional array of input arrays satisfying
    /// 
    /// A[i,j] = p[i][j]
    /// </summary>
    /// 
    /// <param name="p">The Input parameter jagged array</param>
    /// <returns>Returns the stacked parameter as a new parameter</returns>
    ///
    /// 
    public static Parameter Stack(Parameter[][] p)
    {
      Parameter[] t = new Parameter[p.Length];
      for (int i = 0, e = p.Length; i < e; ++i)
        t[i] = Hstack(p[i]);
      return Vstack(t);
    }


    /// <summary>
    /// Stack parameters horizontally  this is the same as
    /// calling Stack(1, p) hence this function cannot be called
    /// when the dimension of the parameters is 1
    /// </summary>
    /// 
    /// <param name="p1">Input parameters i.e A1</param>
    /// <param name="p2">Input parameters i.e A2</param>
    /// <param name="p3">Input parameters i.e A3</param>
    /// <returns>The horizontally stacked parameters</returns>
    ///
    /// 
    public static Parameter Hstack(Parameter p1, Parameter p2, Parameter p3)
    {
      return Dstack(new Parameter[] {p1, p2, p3}, 1);
    }


    /// <summary>
    /// Stack parameters horizontally  this is the same as
    /// calling Stack(1, p) hence this function cannot be called
    /// when the dimension of the parameters is 1
    /// </summary>
    /// 
    /// <param name="p1">Input parameters i.e A1</param>
    /// <param name="p2">Input parameters i.e A2</param>
    /// <returns>The horizontally stacked parameters</returns>
    ///
    /// 
    public static Parameter Hstack(Parameter p1, Parameter p2)
    {
      return Dstack(new Parameter[] {p1, p2}, 1);
    }


    /// <summary>
    /// Stack parameters horizontally  this is the same as
    /// calling Stack(1, p) hence this function cannot be called
    /// when the dimension of the parameters is 1
    /// </summary>
    /// 
    /// <param name="p">Input parameters i.e A1</param>
    /// <returns>The horizontally stacked parameters</returns>
    ///
    /// 
    public static Parameter Hstack(Parameter[] p)
    {
      return Dstack(p, 1);
    }


    /// <summary>
    /// Stack parameters vertically this is equivalent to
    /// calling Stack(0, p) hence this function cannot be called
    /// when the dimension of the input parameters is 1
    /// </summary>
    /// 
    /// <param name="p1">Input parameters i.e A1</param>
    /// <param name="p2">Input parameters i.e A2</param>
    /// <param name="p3">Input parameters i.e A3</param>
    /// <returns>The vertically stacked parameters</returns>
    ///
    /// 
    public static Parameter Vstack(Parameter p1, Parameter p2, Parameter p3)
    {
      return Dstack(new Parameter[] {p1, p2, p3}, 0);
    }


    /// <summary>
    /// Stack parameters vertically this is equivalent to
    /// calling Stack(0, p) hence this function cannot be called
    /// when the dimension of the input parameters is 1
    /// </summary>
    /// 
    /// <param name="p1">Input parameters i.e A1</param>
    /// <param name="p2">Input parameters i.e A2</param>
    /// <returns>The vertically stacked parameters</returns>
    ///
    /// 
    public static Parameter Vstack(Parameter p1, Parameter p2)
    {
      return Dstack(new Parameter[] {p1, p2}, 0);
    }


    /// <summary>
    /// Stack parameters vertically this is equivalent to
    /// calling Stack(0, p) hence this function cannot be called
    /// when the dimension of the input parameters is 1
    /// </summary>
    /// 
    /// <param name="p">Input parameters i.e A1</param>
    /// <returns>The vertically stacked parameters</returns>
    ///
    /// 
    public static Parameter Vstack(Parameter[] p)
    {
      return Dstack(p, 0);
    }

    /// <summary>
    /// Stacks the operands along dim. Every operand must share the result shape on all other axes;
    /// an operand with fewer axes than dim counts as extent 1 there. The sparsity indices are
    /// remapped into the result and then sorted into row-major order.
    /// </summary>
    protected static internal Parameter Dstack(Parameter[] p, int dim)
    {
      if (dim < 0) throw new IndexError("Invalid stacking dimension");
      int[] mdim = new int[p.Length];
      long[] szp = new long[p.Length];
      int[] newshape;
      // Reads p[0] with no length check, so an empty operand array throws here.
      int d = p[0].GetND();

      for (int i = 1, e = p.Length; i < e; ++i)
      {
        if (d < p[i].GetND()) d = p[i].GetND();
      }


      int stackdim = 0;
      bool fail = false;

      if (dim < d)
      {
        // not stacking beyond the range of operand dimensions
        // Just borrow shape of operand - it is assumed
        // all compatible operands are a priori of this dimension
        int k = 0;
        // Borrows the shape of the first operand with the largest rank; lower-rank operands must
        // agree with it on their own axes.
        for (; k < p.Length && d != p[k].GetND(); ++k) ;
        newshape = p[k].GetShape();

        k = 0;
        for (; k < p.Length && d != p[k].GetND(); ++k) ;
        newshape = p[k].GetShape ();
      }
      else
      {
        // stacking over inexistent dimensions - create new shape
        newshape = new int[dim + 1];
        for (int i = 0, e = dim + 1; i < e; ++i) newshape[i] = 1;
        int k = 0;
        for (; k < p.Length && d != p[k].GetND(); ++k) ;
        int dd = p[k].GetND();
        int[] s = p[k].GetShape ();
        for (int i = 0, e = dd; i < e; ++i) newshape[i] = s[i];
      }


      // From here d is the result rank, which can exceed every operand rank.
      d = newshape.Length;

      for (int i = 0, e = p.Length; i < e; ++i)
      {
        int[] pshp = p[i].GetShape ();
        szp[i] = Set.Size(pshp);

        // verify compatibility and sum comp-dim dimensions
        for (int j = 0, n = pshp.Length; j < n; ++j)
          fail = fail || (j != dim && pshp[j] != newshape[j]);

        // Operands that reach dim contribute their extent there; their missing trailing axes must
        // be 1 in the result shape.
        if (dim < pshp.Length)
        {
          stackdim += pshp[dim];
          mdim[i] = (int)pshp[dim];
          for (int j = pshp.Length; j < d; ++j)
            fail = fail || (j != dim && newshape[j] != 1);
        }
        else
        {
          // An operand without axis dim contributes a single slice.
          stackdim += 1;
          mdim[i] = (int)1;
        }
      }


      if (fail) throw new DimensionError("Mismatching dimensions for stacking");

      // compute size and shape

      newshape[dim] = stackdim;

      int[] st = new int[p.Length];
      for (int i = 0, e = p.Length; i < e; ++i)
        st[i] = p[i].GetNumNonzero();

      int len_zip = 0, len_idx = 0;
      int[] idx;
      long[] sp;


      // find nnz per input parameter and all nnz
      for (int i = 0, e = st.Length; i < e; ++i)
      {
        len_idx += st[i];
      }
      sp = new long[len_idx];
      idx = new int[len_idx];


      // Settin up permutation arrays
      long celsize = 1;
      // celsize is the number of result elements per unit step along dim; for shape (2,5,3) on dim
      // 1 it is 3.
      for (int i = dim + 1; i < d; ++i)
        celsize = celsize * newshape[i];

      // for each operand loop over non-zeros
      len_zip = 0;
      long offs = 0;
      for (int j = 0, e = p.Length; j < e; j++)
      {

        int nnz = p[j].GetNumNonzero ();

        // Each operand writes its sparsity and indexes at offset len_zip, so the combined arrays
        // keep operand order before sorting.
        p[j].GetSp(sp, len_zip);
        p[j].GetAllIndexes(idx, len_zip);



        // resA[..., k+offs, ...], k=stackdim
        if (dim == 0)
        {
          // On dim 0 the row-major offset of an operand is the total size of the operands before
          // it, so a flat index shifts by that amount.
          for (int i = len_zip, ii = len_zip + nnz; i < ii; ++i) sp[i] = sp[i] + offs;
          offs += szp[j];
        }
        else
        {
          // resA[.., k*stackdim*celsize + (l + offs)*celsize + t, ...] = pj[..., k*mdim*celsize + l*celsize + t, ...]
          for (int i = len_zip, ii = len_zip + nnz; i < ii; ++i)
          {
            // Splits a flat index into the outer block k, the position l along dim and the inner
            // offset t, then rebuilds it with the total stacked extent. With mdim 2, celsize 3 and
            // stackdim 5, index 10 gives k=1, l=1, t=1 and becomes 1*15+(1+offs)*3+1.
            long k = sp[i] / ((long)mdim[j] * (long)celsize);
            long l = (sp[i] / celsize) % mdim[j];
            long t = sp[i] % celsize;
            sp[i] = k * (long)(stackdim * celsize) + (l + offs) * celsize + t;
          }
          offs += mdim[j];
        }


        len_zip += nnz;
      }



      // sort the nonzeros by their index, one dimension at a time
      int maxlen = newshape[0];
      // maxlen bounds each per-axis coordinate, so one count array serves every pass of the radix
      // sort.
      for (int i = 1; i < d; i++)
      {
        if (maxlen < newshape[i])
          maxlen = newshape[i];

      }
      int[] cnt = new int[maxlen + 1];
      int[] perm = new int[len_idx];
      int[] sorted = new int[len_idx];
      long[] fact = new long[d];
      fact[d - 1] = (long)1;

      // fact holds the row-major strides of the result; for shape (2,5,3) they are (15,3,1).
      for (int i = 1; i < d; ++i)
        fact[d - i - 1] = fact[d - i] * (long)newshape[d - i];

      for (int j = 0, e = len_idx; j < e; ++j) sorted[j] = j;

      // LSD radix sort: each pass is a stable counting sort on one axis, from the last axis to the
      // first, so the final order is row-major. perm and sorted swap after each pass, which leaves
      // the latest order in sorted.
      for (int m = 0; m < d; m++)
      {
        int k = d - m - 1;
        for (int i = 0, n = maxlen + 1; i < n; ++i) cnt[i] = 0;
        // Counts go into slot coordinate+1 so that the prefix sum gives each coordinate its
        // starting position.
        for (int j = 0, e = len_idx; j < e; ++j) cnt[(int)(1 + (sp[j] / fact[k]) % newshape[k])]++;
        for (int j = 0, e = maxlen; j < e; ++j) cnt[j + 1] += cnt[j];
        for (int j = 0, e = len_idx; j < e; ++j)
        {
          long ind = (sp[sorted[j]] / fact[k]) % newshape[k];
          perm[cnt[ind]] = sorted[j];
          cnt[ind]++;
        }
        int[] tmp = perm;
        perm = sorted;
        sorted = tmp;
      }

      long[] sp_ = new long[len_idx];
      for (int i = 0; i < len_idx; ++i)
        sp_[i] = sp[sorted[i]];
      int[] idx_ = new int[len_idx];
      for (int i = 0; i < len_idx; ++i)
        idx_[i] = idx[sorted[i]];

      return new ParameterImpl (p[0].GetModel (), newshape, sp_, idx_);
    }


  }
}
