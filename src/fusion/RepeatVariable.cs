/*
 * Presents a variable X repeated Count times along one dimension without copying it, by mapping
 * each linear index of the larger shape back to an index of X. Compute_shape builds that shape,
 * and the constructor records X's extents in Xdims, padded or with a leading 1, plus the products
 * D0, D1 and D2 of the extents before, at and after the repeat dimension. Naming and instantiation
 * translate one index at a time. The value and type setters translate a whole list, and the
 * strided overloads first turn their block into such a list. Repeated positions map to one shared
 * element of X.
 */
using System;
using evnerel;
using evnerel.fusion.Utils;


//Repeat a variable along a new dimension

namespace evnerel.fusion
{
  public class RepeatVariable : BaseVariable
  {
    /// <summary>
    /// Product of the Xdims entries after the repeat dimension.
    /// </summary>
    private long D2;
    /// <summary>
    /// Extent of the repeat dimension in the result, Xdims[Dim] times count.
    /// </summary>
    private long D1;
    /// <summary>
    /// Product of the Xdims entries before the repeat dimension.
    /// </summary>
    private long D0; //everything is linear in D0
    private int Dim;
    private int Count;
    /// <summary>
    /// Number of elements in X; when repeating along the first dimension, indexes wrap with this
    /// period.
    /// </summary>
    private long Xsize;
    private int[] Xdims;
    private Variable X;

    public RepeatVariable(Variable x, int dim, int count) : base(x.GetModel(),Compute_shape(x,dim,count))
    { //stack along dimension dim (-1 if insert before all dims)
      Set shp = x.GetShape();
      X=x;
      Count=count;
      Xsize=shp.GetSize(); 
      // For a non-negative dim, Xdims gets at least dim+1 entries, so the repeat dimension can
      // always be indexed.
      if (dim >= 0)
        {
          int nd = shp.Nd;
          if (nd <= dim) { nd = dim+1; }
          Dim=dim;
          Xdims=new int[nd];
          for (int i = 0; i < nd; ++i) { Xdims[i]=shp.Dim(i); }
        }
      else
        { //dim == -1
          // With dim -1, a leading extent of 1 is added and the repetition runs along it, so Dim
          // becomes 0.
          Dim=0;
          Xdims= new int[shp.Nd+1];
          Xdims[0]=1;
          for (int i = 0, lim=shp.Nd; i < lim; ++i) {Xdims[i+1]=shp.Dim(i); }
        }

      // These loops use the argument dim, not Dim: for dim -1, D0 is 1 and D2 is the product of
      // all of Xdims, which is Xsize.
      D0=1; for (int i = 0, lim=dim; i < lim; ++i) {D0*=Xdims[i];};
      D1=Xdims[Dim]*count;
      D2=1; for (int i = dim+1, lim=Xdims.Length; i < lim; ++i) {D2*=Xdims[i];};
    }//co
    //element naming

    public override StringBuffer ElementDesc(long index, StringBuffer sb)
                {
                  // Repeating along the first dimension lays copies of X end to end, so the index
                  // wraps modulo Xsize: with Xsize 6 and count 2, index 8 maps to 2.
                  if (Dim == 0)
                    {return X.ElementDesc(index % Xsize,sb);}
                  else if (Dim >= X.GetShape().Nd)
                    {return X.ElementDesc(index / Count,sb);}
                    

                  // ds is one slab of X under the leading dimensions; ir is the position inside
                  // the slab and id the leading position, which spans Count copies. X shaped (2,3)
                  // with dim 1 and count 2 gives (2,6), and index 10 gives ir 1 and id 1, so X
                  // index 4, the same element as index 7.
                  long ds = Xdims[Dim]*D2;
                  
                  long ir = index % ds;
                  long id = index / (ds*Count);
                  
                  return X.ElementDesc(id*ds+ir,sb);
                }//elementdesc

    public override void ElementName(long index, StringBuffer sb)
                {
                  if (Dim == 0)
                    {X.ElementName(index % Xsize,sb);return;}
                  else if (Dim >= X.GetShape().Nd)
                    {X.ElementName(index / Count,sb);return;}
                    

                  // Same translation as ElementDesc, reading the extent from X's shape; the name
                  // is appended to sb.
                  long ds = X.GetShape().Dim(Dim)*D2;
                  
                  long ir = index % ds;
                  long id = index / (ds*Count);

                  X.ElementName(id*ds+ir,sb);
                } //elementname

    public override  void Inst(long index, long offset,
                               int [] nindex,int [] nsubi,int [] nsubj)
                {
                  // Same translation as ElementDesc, except the quotient case is chosen when D1*D2
                  // is 1.
                  if (Dim == 0)
                    {X.Inst(index % Xsize,offset,nindex,nsubi,nsubj);return;}                  
                  else if (D1*D2==1L)
                    {X.Inst(index/Count,offset,nindex,nsubi,nsubj);return;}
                  

                  long ds = X.GetShape().Dim(Dim)*D2;
                  long ir = index % ds;
                  long id = index / (ds*Count);

                  X.Inst(id*ds+ir,offset,nindex,nsubi,nsubj);
                } //Inst

    public override void Set_values (long start,
                                    int[] nsize, 
                                    long[] strides,
                                    int offset,
                                    double[] val,
                                    bool primal)
                {
                  // The block must give one extent and one stride for every dimension of the
                  // repeated shape.
                  if ((nsize.Length != Shape_p.Nd) || (strides.Length != Shape_p.Nd))
                     { throw new IndexError("Lengths of nsize and strides are not correct"); }                       

                  int ndim = strides.Length;   
                  int len = nsize[0];
                  for (int i = 1, lim=nsize.Length; i < lim; ++i)
                  { len *= nsize[i];}
 
                  int q=0;
                  int start_dim=0;
                  long[] nidx0 = new long[Math.Max(nsize.Length-start_dim,0)];
                  for (int i = start_dim, lim=nsize.Length; i < lim;++i) { nidx0[q]=start; q++; }

                  long[] nidx=nidx0;
                  int[] tkey = new int[nsize.Length];

                  // The walk only gathers the visited indexes and the values read from offset, and
                  // a single call to the index-list overload translates and writes them all.
                  double[] vals = new double[len];
                  long[] idxs = new long[len];

                  for (int i = 0, lim=len; i < lim; ++i)
                    {
                      vals[i] = val[i+offset];
                      
                      // Keeps the index of the repeated shape; the index-list overload maps it to X.
                      idxs[i] = nidx[0];

                      // tkey[q] counts positions in dimension ndim-1-q; a counter that reaches its
                      // extent resets and carries outward, the level that did not wrap advances by
                      // its stride, and inner levels restart from it.
                      tkey[0]++;
                      //at least 2 dims

                      for (q=0; ((q < ndim-1) && ( tkey[q] == nsize[ndim-1-q] )); ++q)
                      {
                        tkey[q] = 0;
                        tkey[q+1]++;
                      }
                      nidx[q]=nidx[q]+strides[ndim-q-1];
                      for (int j = 0; j < q; ++j)
                        nidx[j] = nidx[q];
                    }// for         

                  Set_values(idxs,vals,primal);
                }// Set_values

    public override void Set_values (long[] idxs,
                                    double[] val,
                                    bool primal)
                {
                  // Every index is translated into X with the same three cases as ElementDesc, and
                  // the list goes to X in one call with val unchanged, so val[i] belongs to the X
                  // element of idxs[i].
                  if (Dim == 0)
                    {
                      Variable _xv = X;
                      long[] xidxs = new long[idxs.Length];
                      for (int i = 0, lim=idxs.Length; i < lim; ++i) { xidxs[i] = idxs[i] % Xsize; }
                      _xv.Set_values(xidxs,val,primal);
                      return;
                    }//if
                  else if ((D1*D2)==1L)
                    {
                      Variable _xv = X;
                      long[] xidxs = new long[idxs.Length];
                      for (int i = 0, lim=idxs.Length; i < lim; ++i) { xidxs[i] = idxs[i] / Count; }
                      _xv.Set_values(xidxs,val,primal);
                      return;
                    }
                    

                  // General case: the slab position is kept and the leading position is divided
                  // down past the Count copies, as in ElementDesc.
                  long ds = X.GetShape().Dim(Dim)*D2;

                  long[] is1 = new long[idxs.Length];
                  for (int i = 0, lim=idxs.Length; i < lim; ++i)
                    {
                      long ir = idxs[i] % ds;
                      long id = idxs[i] / (ds*Count);
                      is1[i] = id*ds+ir;
                    }
                  
                  X.Set_values(is1,val,primal);                  
                }// Set_values

        /**
         * <code>public override void</code> <code>Values(long start, int[] nsize, long[] strides, int offset, double[] target, bool primal);</code>
         * See {@link Variable#Values(long start, int[] nsize, long[] strides, int offset, double[] target, bool primal) indexing
         *
         */
    public override void Values(long start, 
                                      int[] nsize, 
                                      long [] strides, 
                                      int offset, 
                                      double[] target,
                                      bool primal)

                {
                  // Same length checks and odometer walk as the strided Set_values.
                  if ((nsize.Length != Shape_p.Nd) || (strides.Length != Shape_p.Nd))
                     { throw new IndexError("Lengths of nsize and strides are not correct"); }                       

                  int ndim = strides.Length;   
                  int len = nsize[0];
                  for (int i = 1, lim=nsize.Length; i < lim; ++i)
                  { len *= nsize[i];}
 
                  int q=0;
                  int start_dim=0;
                  long[] nidx0 = new long[Math.Max(nsize.Length-start_dim,0)];
                  for (int i = start_dim, lim=nsize.Length; i < lim;++i) { nidx0[q]=start; q++; }

                  long[] nidx=nidx0;
                  int[] tkey = new int[nsize.Length];

                  // The indexes are kept in walk order, so the list overload places the i-th
                  // visited element at target[offset+i].
                  long[] idxs = new long[len];

                  for (int i = 0, lim=len; i < lim; ++i)
                    {
                      idxs[i] = nidx[0];

                      tkey[0]++;
                      //at least 2 dims

                      for (q=0; ((q < ndim-1) && ( tkey[q] == nsize[ndim-1-q] )); ++q)
                      {
                        tkey[q] = 0;
                        tkey[q+1]++;
                      }
                      nidx[q]=nidx[q]+strides[ndim-q-1];
                      for (int j = 0; j < q; ++j)
                        nidx[j] = nidx[q];
                    }// for         

                  Values(idxs,offset, target,primal);
                }// Values
          

        /**
         * <code>public override void</code> <code>Values(long[] idxs, int offset, double[] target, bool primal);</code>
         * See {@link Variable#Values (long[] idxs, int offset, double[] target, bool primal)}
         *
         */
    public override void Values (long[] idxs,
                                    int offset,
                                    double[] target,
                                    bool primal)
                {
                  //special cases
                  if (D0 == 1)
                    {
                      // Here the wrap-around case is chosen when D0 is 1, that is, when the
                      // extents before the repeat dimension multiply to one, not only when Dim is
                      // 0; indexes then reduce modulo Xsize.
                      Variable _xv = X;
                      long[] xidxs = new long[idxs.Length];
                      for (int i = 0, lim=idxs.Length; i < lim; ++i) { xidxs[i] = idxs[i] % Xsize; }
                      _xv.Values(xidxs,offset,target,primal);
                      return;
                    }//if
                  else if ((D1*D2)==1L)
                    {
                      Variable _xv = X;
                      long[] xidxs = new long[idxs.Length];
                      for (int i = 0, lim=idxs.Length; i < lim; ++i) { xidxs[i] = idxs[i] / Count; }
                      _xv.Values(xidxs,offset,target,primal);
                      return;
                    }
                    

                  // General case: the same slab translation as ElementDesc, with all X values read
                  // in one call into target from offset.
                  long ds = X.GetShape().Dim(Dim)*D2;

                  long[] is1 = new long[idxs.Length];
                  for (int i = 0, lim=idxs.Length; i < lim; ++i)
                    {
                      long ir = idxs[i] % ds;
                      long id = idxs[i] / (ds*Count);
                      is1[i] = id*ds+ir;
                    }
                  
                  X.Values(is1,offset,target,primal);                  
                }//Values

       /**
         * <code>public override void</code> <code>Make_continuous(long[] idxs);</code>
         * See {@link Variable#Make_continuous long[])}
         *
         */
    public override void Make_continuous (long [] idxs)
                {
                  if (D0 == 1)
                    {
                      // As in Values, the wrap-around case is chosen when D0 is 1.
                      Variable _xv = X;
                      long[] xidxs = new long[idxs.Length];
                      for (int i = 0, lim=idxs.Length; i < lim; ++i) { xidxs[i] = idxs[i] % Xsize; }
                      _xv.Make_continuous(xidxs);
                      return;
                    }//if
                  else if ((D1*D2)==1L)
                    {
                      Variable _xv = X;
                      long[] xidxs = new long[idxs.Length];
                      for (int i = 0, lim=idxs.Length; i < lim; ++i) { xidxs[i] = idxs[i] / Count; }
                      _xv.Make_continuous(xidxs);
                      return;
                    }
                    

                  long ds = X.GetShape().Dim(Dim)*D2;

                  long[] is1 = new long[idxs.Length];
                  for (int i = 0, lim=idxs.Length; i < lim; ++i)
                    {
                      long ir = idxs[i] % ds;
                      long id = idxs[i] / (ds*Count);
                      is1[i] = id*ds+ir;
                    }
                  
                  X.Make_continuous(is1);                  
                }//Make_continuous

        /**
         * <code>public override void</code> <code>Make_integer(long[] idxs);</code>
         * See {@link Variable#Make_integer long[])}
         *
         */
    public override void Make_integer (long [] idxs)
                {
                  // Unlike Values and Make_continuous, the wrap-around case here is chosen when
                  // Dim is 0, as in the setters.
                  if (Dim == 0)
                    {
                      Variable _xv = X;
                      long[] xidxs = new long[idxs.Length];
                      for (int i = 0, lim=idxs.Length; i < lim; ++i) { xidxs[i] = idxs[i] % Xsize; }
                      _xv.Make_integer(xidxs);
                      return;
                    }//if
                  else if ((D1*D2)==1L)
                    {
                      Variable _xv = X;
                      long[] xidxs = new long[idxs.Length];
                      for (int i = 0, lim=idxs.Length; i < lim; ++i) { xidxs[i] = idxs[i] / Count; }
                      _xv.Make_integer(xidxs);
                      return;
                    }
                    

                  long ds = X.GetShape().Dim(Dim)*D2;

                  long[] is1 = new long[idxs.Length];
                  for (int i = 0, lim=idxs.Length; i < lim; ++i)
                    {
                      long ir = idxs[i] % ds;
                      long id = idxs[i] / (ds*Count);
                      is1[i] = id*ds+ir;
                    }
                  
                  X.Make_integer(is1);                  
                }//Make_integer


    private static Set Compute_shape(Variable x, int dim, int count)
      {
        // A one-dimensional X repeated on dimension 0 becomes its length times count, an existing
        // dimension is multiplied by count, a dimension past the last one is added after padding
        // with ones, and a negative dim puts count in front. For X shaped (2,3) and count 2 this
        // gives (4,3) for dim 0, (2,3,1,2) for dim 3 and (2,2,3) for dim -1.
        Set shp = x.GetShape();
        if (dim >= 0)
          {
            if ((shp.Nd == 1) && (dim==0))
              { return Set.Make(shp.Dim(0)*count);}

            if (dim < shp.Nd)
              {
                int[] tmp = new int[shp.Nd];
                for (int i = 0, lim=shp.Nd; i < lim; ++i) { tmp[i]=shp.Dim(i); }
                tmp[dim]*=count;
                return Set.Make(tmp);
              }
            else //dim >= shp.Nd
              {
                int[] tmp = new int[dim+1];
                for (int i = 0, lim=shp.Nd; i < lim; ++i ) {tmp[i]=shp.Dim(i);}
                for (int i = shp.Nd, lim=dim; i < lim; ++i){tmp[i]=1;}
                
                tmp[dim]=count;
                return Set.Make(tmp);
              }

          }
        else //dim < 0
          {
            int[] tmp = new int[shp.Nd+1];
            tmp[0]=count; 
            for (int i = 0; i < shp.Nd; ++i )
              { tmp[i+1]=shp.Dim(i);}
            return Set.Make(tmp);
          }

      }//Compute_shape
  }//RepeatVariable

}//pkg
