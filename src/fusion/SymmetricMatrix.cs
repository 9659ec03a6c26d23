/*
 * Represents a symmetric matrix of order D0 as a pair of sparse factors, U and V, each kept as
 * row, column and value triplets over D1 shared columns, together with a scalar Scale. The static
 * builders create rank-one, diagonal and anti-diagonal forms. Mul changes only Scale, and Add
 * concatenates the two operands' factors column-wise, placing the second operand's columns after
 * this one's D1 and folding each Scale into the U values; Sub adds the operand scaled by -1.
 * Factor arrays are passed by reference, so a matrix made by Mul shares storage with its source.
 */
namespace evnerel.fusion
{
 public class SymmetricMatrix
 {
  private int Nnz ;
  /// <summary>
  /// Multiplier on top of the factors; Add folds it into the U values and gives its result 1.0.
  /// </summary>
  private double Scale ;
  /// <summary>
  /// Triplets of the V factor, laid out like those of U.
  /// </summary>
  private double[] Vval ;
  private int[] Vsubj ;
  private int[] Vsubi ;
  /// <summary>
  /// Triplets of the U factor: rows range over D0 and columns over D1.
  /// </summary>
  private double[] Uval ;
  private int[] Usubj ;
  private int[] Usubi ;
  /// <summary>
  /// Number of factor columns; each Add grows it by the operand's D1.
  /// </summary>
  private int D1 ;
  /// <summary>
  /// Order of the matrix, returned by Getdim.
  /// </summary>
  private int D0 ;
  /// <summary>
  /// Stores each array by reference and checks nothing.
  /// </summary>
  protected internal SymmetricMatrix(int dim0 , int dim1 , int[] usubi , int[] usubj , double[] uval , int[] vsubi , int[] vsubj , double[] vval , double scale ) : base() 
  {
   D0 = dim0;
   D1 = dim1;
   Usubi = usubi;
   Usubj = usubj;
   Uval = uval;
   Vsubi = vsubi;
   Vsubj = vsubj;
   Vval = vval;
   Scale = scale;
   Nnz = - 1 ;
  }

  /// <summary>
  /// Builds one factor column holding v at the rows listed in sub and uses it for both U and V; any
  /// index outside [0, n) is rejected.
  /// </summary>
  public static SymmetricMatrix RankOne(int n , int[] sub , double[] v ) 
  {
   if (sub . Length != v . Length) 
   {
    throw new LengthError("Mismatching array lengths");
   }
   for (int i = 0, __lim_i = sub . Length ; i < __lim_i ; ++ i ) 
   {
    if (sub [ evnerel.fusion.Utils.Tools.PosMod(i , sub . Length) ] < 0 || sub [ evnerel.fusion.Utils.Tools.PosMod(i , sub . Length) ] >= n) 
    {
     throw new LengthError("Invalid index in argument 'sub'");
    }
   }
   int[] tmpSub__10;
   {
    int _tmp_k__1 = 0;
    int _tmp_to__1= sub . Length ;
    int _tmp_from__1 = 0 ;
    // sub and v are copied into fresh arrays, so the result does not share storage with the
    // caller.
    tmpSub__10 = new int[(int)((_tmp_to__1 > _tmp_from__1 ? _tmp_to__1 - _tmp_from__1 : 0L ))];
    for (int _i__1 = _tmp_from__1;_i__1 < _tmp_to__1 ; ++ _i__1 ) 
    {
     tmpSub__10[_tmp_k__1] = sub [ _i__1 ];
     _tmp_k__1++; 
    }
   }
   int[] tmpSub__11 = tmpSub__10;
   int _tmpx_M__12;
   int _tmpx_N__13;
   int _tmpx_M__14;
   int _tmpx_N__15 = sub . Length;
   _tmpx_M__12 = 0;
   _tmpx_N__13 = 0;
   int[] tmpSub__11_ = new int[(int)((_tmpx_N__15 > _tmpx_N__13 ? _tmpx_N__15 - _tmpx_N__13 : 0L ))];
   for (int i = _tmpx_N__13;i < _tmpx_N__15 ; ++ i ) 
   {
    // All entries sit in factor column 0, so a rank-one matrix has D1 equal to 1.
    tmpSub__11_[_tmpx_M__12] = 0;
    _tmpx_M__12++; 
   }
   tmpSub__11 = tmpSub__11_;
   _tmpx_M__14 = 0;
   int _tmpx_N__16 = 0;
   int _tmpx_N__17 = v . Length;
   double[] tmpV__12 = new double[(int)((_tmpx_N__17 > _tmpx_N__16 ? _tmpx_N__17 - _tmpx_N__16 : 0L ))];
   for (int i = _tmpx_N__16;i < _tmpx_N__17 ; ++ i ) 
   {
    tmpV__12[_tmpx_M__14] = v[ i ];
    _tmpx_M__14++; 
   }
   // The same arrays serve as U and V; n 4, sub {1,3} and v {2,5} give both factors the entries
   // (1,0,2) and (3,0,5).
   return new SymmetricMatrix(n , 1, tmpSub__10, tmpSub__11, tmpV__12, tmpSub__10, tmpSub__11, tmpV__12, 1.0);
  }

  /// <summary>
  /// Dense variant: row i of the single column holds v[i] for every i in [0, n), so a zero in v
  /// still becomes a stored entry.
  /// </summary>
  public static SymmetricMatrix RankOne(double[] v ) 
  {
   int n = v . Length;
   int[] tmpSub__13 = new int[(int)((n - 0 > 0L ? n - 0L : 0L ))];
   for (int i = 0,__i__18 = 0;__i__18 < n ; ++ i,++ __i__18 ) 
   {
    tmpSub__13[i] = __i__18;
   }
   int[] tmpSub__14 = new int[(int)((n - 0 > 0L ? n - 0L : 0L ))];
   for (int i = 0;i < n ; i++ ) 
   {
    tmpSub__14[i] = 0;
   }
   int _tmpx_N__18 = v . Length;
   int _tmpx_N__19 = 0;
   int _tmpx_N__20 = 0;
   int _tmpx_N__21 = n;
   double[] tmpV__15 = new double[(int)((_tmpx_N__21 > _tmpx_N__19 ? _tmpx_N__21 - _tmpx_N__19 : 0L ))];
   int _i__3 = 0;
   for (int i = _tmpx_N__19; i < _tmpx_N__21 ; ++ i ) 
   {
    tmpV__15[_i__3] = v[ evnerel.fusion.Utils.Tools.PosMod(_tmpx_N__20 + (((int)(i)) - _tmpx_N__19), _tmpx_N__18) ];
    _i__3++;
   }
   return new SymmetricMatrix(n , 1, tmpSub__13, tmpSub__14, tmpV__15, tmpSub__13, tmpSub__14, tmpV__15, 1.0);
  }

  /// <summary>
  /// U holds vals[i] at (i, n-1-i), and V is the n-by-n identity with ones on the diagonal, reusing
  /// the row index array for its columns.
  /// </summary>
  public static SymmetricMatrix AntiDiag(double[] vals ) 
  {
   int n = vals . Length;
   int[] tmpSub__16 = new int[(int)((n - 0 > 0L ? n - 0L : 0L ))];
   for (int i = 0,__i__19 = 0;__i__19 < n ; ++ i,++ __i__19 ) 
   {
    tmpSub__16[i] = __i__19;
   }
   int[] tmpSub__17 = new int[(int)((n - 0 > 0L ? n - 0L : 0L ))];
   {
    int _tmpx_N__22 = n;
    for (int i = 0,__i__20 = 0;__i__20 < _tmpx_N__22 ; ++ i,++ __i__20 ) 
    {
     // Column index runs n-1 down to 0; for n = 3 the columns are 2, 1, 0.
     tmpSub__17[i] = n - 1 - __i__20;
    }
   }
   int _tmpx_N__23 = vals . Length;
   int _tmpx_N__24 = 0;
   int _tmpx_N__25 = 0;
   int _tmpx_N__26 = n;
   double[] tmpV__17 = new double[(int)((_tmpx_N__26 > _tmpx_N__24 ? _tmpx_N__26 - _tmpx_N__24 : 0L ))];
   int _i__4 = 0;
   for (int i = _tmpx_N__24; i < _tmpx_N__26 ; ++ i ) 
   {
    tmpV__17[_i__4] = vals[ evnerel.fusion.Utils.Tools.PosMod(_tmpx_N__25 + (((int)(i)) - _tmpx_N__24), _tmpx_N__23) ];
    _i__4++;
   }
   double[] tmpV__18 = new double[(int)((n - 0 > 0L ? n - 0L : 0L ))];
   for (int i = 0;i < n ; i++ ) 
   {
    tmpV__18[i] = 1.0;
   }
   return new SymmetricMatrix(n , n , tmpSub__16, tmpSub__17, tmpV__17, tmpSub__16, tmpSub__16, tmpV__18, 1.0);
  }

  /// <summary>
  /// U holds vals[i] at (i, i) and V holds the identity; one index array serves as both rows and
  /// columns of both factors.
  /// </summary>
  public static SymmetricMatrix Diag(double[] vals ) 
  {
   int n = vals . Length;
   int[] tmpSub__21 = new int[(int)((n - 0 > 0L ? n - 0L : 0L ))];
   for (int i = 0,__i__22 = 0;__i__22 < n ; ++ i,++ __i__22 ) 
   {
    tmpSub__21[i] = __i__22;
   }
   int _tmpx_N__32 = vals . Length;
   int _tmpx_N__33 = 0;
   int _tmpx_N__34 = 0;
   int _tmpx_N__35 = n;
   double[] tmpV__19 = new double[(int)((_tmpx_N__35 > _tmpx_N__33 ? _tmpx_N__35 - _tmpx_N__33 : 0L ))];
   int _i__6 = 0;
   for (int i = _tmpx_N__33; i < _tmpx_N__35 ; ++ i ) 
   {
    tmpV__19[_i__6] = vals[ evnerel.fusion.Utils.Tools.PosMod(_tmpx_N__34 + (((int)(i)) - _tmpx_N__33), _tmpx_N__32) ];
    _i__6++;
   }
   double[] tmpV__20 = new double[(int)((n - 0 > 0L ? n - 0L : 0L ))];
   for (int i = 0;i < n ; i++ ) 
   {
    tmpV__20[i] = 1.0;
   }
   return new SymmetricMatrix(n , n , tmpSub__21, tmpSub__21, tmpV__19, tmpSub__21, tmpSub__21, tmpV__20, 1.0);
  }

  /// <summary>
  /// Only D0 must match, while D1 may differ. The result lists this matrix's entries first and the
  /// operand's after, with the operand's columns shifted by D1: if this D1 is 1 and m has a U entry
  /// (3,0,x), the result has (3,1,x) and D1 2.
  /// </summary>
  public virtual SymmetricMatrix Add(SymmetricMatrix m ) 
  {
   int n = Getdim();
   if (m . Getdim() != n) 
   {
    throw new DimensionError("Mismatching dimensions");
   }
   int unnz = Usubi . Length;
   int un2nz = m.Usubi.Length;
   int mu__14 = unnz + un2nz;
   int vnnz = Vsubi.Length;
   int vn2nz = m.Vsubi.Length;
   int mv__14 = vnnz + vn2nz;
   double[] vvals = new double[mv__14];
   int[] vsubj = new int[mv__14];
   int[] vsubi = new int[mv__14];
   double[] uvals = new double[mu__14];
   int[] usubj = new int[mu__14];
   int[] usubi = new int[mu__14];
   evnerel.fusion.Utils.Tools.Arraycopy(Usubi, 0, usubi, 0, unnz);
   evnerel.fusion.Utils.Tools.Arraycopy(m.Usubi, 0, usubi, unnz, un2nz);
   evnerel.fusion.Utils.Tools.Arraycopy(Usubj, 0, usubj, 0, unnz);
   for (int i = 0, __lim_i = un2nz ; i < __lim_i ; ++ i ) 
   {
    usubj[i + unnz] = m.Usubj[ evnerel.fusion.Utils.Tools.PosMod(i, m.Usubj.Length) ] + D1;
   }
   // The copy path is taken only when Scale is exactly 1.0; otherwise each U value is multiplied
   // by Scale, while V values below are copied unscaled, so each operand's factor pair carries its
   // scale once.
   if (!(Scale > 1.0 || Scale < 1.0)) 
   {
    evnerel.fusion.Utils.Tools.Arraycopy(Uval, 0, uvals, 0, unnz);
   }
   else
   {
    for (int i = 0, __lim_i = unnz ; i < __lim_i ; ++ i ) 
    {
     uvals[i] = Scale * Uval[ evnerel.fusion.Utils.Tools.PosMod(i, Uval.Length) ];
    }
   }
   if (!(m . Scale > 1.0 || m . Scale < 1.0)) 
   {
    evnerel.fusion.Utils.Tools.Arraycopy(m.Uval, 0, uvals, unnz, un2nz);
   }
   else
   {
    for (int i = 0, __lim_i = un2nz ; i < __lim_i ; ++ i ) 
    {
     uvals[i + unnz] = m.Scale * m.Uval[ evnerel.fusion.Utils.Tools.PosMod(i, m.Uval.Length) ];
    }
   }
   evnerel.fusion.Utils.Tools.Arraycopy(Vsubi, 0, vsubi, 0, vnnz);
   for (int i = 0, __lim_i = vn2nz ; i < __lim_i ; ++ i ) 
   {
    // In V, as in U, the second operand's column indexes are shifted by this D1.
    vsubj[ i + vnnz ] = m.Vsubj[ evnerel.fusion.Utils.Tools.PosMod(i, m.Vsubj.Length) ] + D1;
   }
   // The two halves of each array occupy the disjoint ranges [0, vnnz) and [vnnz, vnnz+vn2nz), so
   // the order of these copies does not matter.
   evnerel.fusion.Utils.Tools.Arraycopy(Vsubj, 0, vsubj, 0, vnnz);
   evnerel.fusion.Utils.Tools.Arraycopy(m.Vsubi, 0, vsubi, vnnz, vn2nz);
   if (!(Scale > 1.0 || Scale < 1.0)) 
   {
    evnerel.fusion.Utils.Tools.Arraycopy(Vval, 0, vvals, 0, vnnz);
   }
   else
   {
    for (int i = 0, __lim_i = vnnz ; i < __lim_i ; ++ i ) 
    {
     vvals[i] = Vval[ evnerel.fusion.Utils.Tools.PosMod(i, Vval.Length) ];
    }
   }
   if (!(m . Scale > 1.0 || m . Scale < 1.0)) 
   {
    evnerel.fusion.Utils.Tools.Arraycopy(m.Vval, 0, vvals, vnnz, vn2nz);
   }
   else
   {
    for (int i = 0, __lim_i = vn2nz ; i < __lim_i ; ++ i ) 
    {
     vvals[i + vnnz] = m.Vval[ evnerel.fusion.Utils.Tools.PosMod(i, m.Vval.Length) ];
    }
   }
   // With both scales folded into U, the result starts at Scale 1.0.
   return new SymmetricMatrix(D0, D1 + m.D1, usubi, usubj, uvals, vsubi, vsubj, vvals, 1.0);
  }

  public virtual SymmetricMatrix Sub(SymmetricMatrix m ) 
  {
   // Builds m scaled by -1 and adds it, so the result gains m's D1 columns just as Add does.
   return Add(m.Mul(- 1.0));
  }

  public virtual SymmetricMatrix Mul(double v ) 
  {
   // Only Scale changes; the factor arrays are shared with this matrix.
   return new SymmetricMatrix(D0, D1, Usubi, Usubj, Uval, Vsubi, Vsubj, Vval, Scale * v);
  }

  public virtual int Getdim() 
  {
   return D0;
  }
 }
}
