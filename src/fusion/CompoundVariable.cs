/*
 * Presents several variables stacked along one dimension as a single variable, without copying
 * them. The constructor keeps the non-empty parts in Vars and records in Varsb where each part
 * starts along the stacking dimension Stackdim. Compute_shape checks that the parts agree in every
 * other dimension and sums their extents. Every element operation turns a linear index of the
 * compound into a key, scans Varsb for the owning part, shifts the key into that part and forwards
 * a one-element call to it. Slicing splits a range across the parts it touches and stacks the
 * pieces again, and AsExpr maps each element to its position among the parts laid end to end.
 */
using System;
using evnerel;
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public class CompoundVariable : BaseVariable
  {
    /// <summary>
    /// Dimension along which the parts are stacked; in every other dimension the compound has the
    /// same extent as each part.
    /// </summary>
    private int Stackdim;
    /// <summary>
    /// Prefix offsets along Stackdim: part k covers positions Varsb[k] up to Varsb[k+1], exclusive,
    /// so parts extending 2 and 3 give {0,2,5}. It has one more entry than Vars, so the scans in
    /// the element methods stop at the last part for any in-range position.
    /// </summary>
    private int[] Varsb;
    /// <summary>
    /// Non-empty parts in stacking order; parts of size zero given to the constructor are left out,
    /// so they own no positions.
    /// </summary>
    private Variable [] Vars;
    /// <summary>
    /// The base gets the model of the first part and the summed shape, and Compute_shape throws
    /// before this body runs if the parts disagree outside dimension dim.
    /// </summary>
    protected internal CompoundVariable(Variable[] v, int dim) : base(Model_from_var(v), Compute_shape(v, dim))
    { 
      // The first pass counts the parts with at least one element, so that Vars and Varsb can be
      // sized.
      int nvar = 0;
      int varsh = 0;
      for (int i = 0, len = v.Length; i < len; ++i)
        {
                       if (v[i].GetShape().Size ==1)
                         { nvar++; varsh++;}
                       else if (v[i].GetShape().Size > 1)
                         { nvar++; varsh+=v[i].GetShape().Dim(dim);}
        }
      Vars = new Variable[nvar];
      Varsb = new int[nvar+1];
      Varsb[0]=0;
      Stackdim = dim;
      int nv =0;
      for (int i = 0, len = v.Length; i < len; ++i)
        {
          // The second pass fills both arrays and skips empty parts, so that Vars[k] and the range
          // Varsb[k]..Varsb[k+1] describe the same part.
          if (v[i].GetShape().Size > 0)
            {
              Vars[nv]=v[i];
                       // A one-element part advances the offset by one; a larger part advances it
                       // by its extent along dim.
                       if (v[i].GetShape().Size == 1)
                         { Varsb[nv+1]=Varsb[nv]+1; }
                       else        
                         { Varsb[nv+1]=Varsb[nv]+v[i].GetShape().Dim(dim); }
              nv++;
            }
        }
    }//CompoundVariable(Variable..)

    public override StringBuffer ElementDesc(long index, StringBuffer sb)
    {
                // Indexes outside the compound are rejected first, because the Varsb scan below
                // relies on an in-range key to stop.
                if (( index < 0 ) || ( index >= this.Shape_p.Size ))
                { throw new IndexError("Index out of bounds"); }
                else
                { 
                  int [] idx = this.Shape_p.Idxtokey(index);
                  int i=0;
                  // Finds the part that owns this position along Stackdim: with Varsb {0,2,5},
                  // position 3 passes the test at 2 and fails at 5, so i is 1, and the next line
                  // shifts the position to 1 inside that part.
                  for (; idx[Stackdim] >= Varsb[i+1]; ++i) {};
                  idx[Stackdim]=idx[Stackdim]-Varsb[i];
                  // The shifted key becomes a linear index in the part's own shape, and the part
                  // writes its description into the same buffer.
                  Vars[i].ElementDesc(Vars[i].GetShape().Linearidx(idx),sb);
                }
                return sb;
    }//elementdesc

    public override void ElementName(long index, StringBuffer sb)
                {  
                if (( index < 0 ) || ( index >= this.Shape_p.Size ))
                { throw new IndexError("Index out of bounds"); }
                else
                { 
                  // Same routing as ElementDesc; the part appends the element's name to sb.
                  int [] idx = this.Shape_p.Idxtokey(index);
                  int i=0;
                  for (; idx[Stackdim] >= Varsb[i+1]; ++i) {};
                  idx[Stackdim]=idx[Stackdim]-Varsb[i];
                  Vars[i].ElementName(Vars[i].GetShape().Linearidx(idx),sb);
                }
                }//elementname

    public override void Inst(long index, long offset,
                              int [] nindex,int [] nsubi,int [] nsubj)
                {  
                if (( index < 0 ) || ( index >= this.Shape_p.Size ))
                { throw new IndexError("Index out of bounds"); }
                else
                { 
                  int [] idx = this.Shape_p.Idxtokey(index);
                  int i=0;
                  for (; idx[Stackdim] >= Varsb[i+1]; ++i) {};
                  idx[Stackdim]=idx[Stackdim]-Varsb[i];
                  // Only the element index is translated; offset and the three output arrays go to
                  // the owning part unchanged.
                  Vars[i].Inst(Vars[i].GetShape().Linearidx(idx),offset,nindex,nsubi,nsubj);
                }
                } //Inst

    public override void Set_values (long start, 
                                    int [] nsize, 
                                    long [] strides, 
                                    int offset, 
                                    double [] val,
                                    bool primal)
                {
                  // len is the number of elements in the block, the product of the extents in
                  // nsize.
                  int ndim = strides.Length;   
                  int len = nsize[0];
                  for (int i = 1, lim=nsize.Length; i < lim; ++i)
                  { len *= nsize[i];}
 
                  int q=0;
                  int start_dim=0;
                  // nidx[q] holds the linear index where the current run at counter level q began;
                  // every level starts at start.
                  long[] nidx0 = new long[Math.Max(nsize.Length-start_dim,0)];
                  for (int i = start_dim, lim=nsize.Length; i < lim;++i) { nidx0[q]=start; q++; }

                  long[] nidx=nidx0;
                  int[] ikey = new int[nsize.Length];
                  int[] tkey = new int[Shape_p.Nd]; 
                  long[] _s = new long[1];
                  double[] _v = new double[1];
 
                  // Row-major strides of the compound shape: the last is 1 and each earlier one is
                  // the next stride times the next extent, so extents (2,5) give {5,1}.
                  long[] lidxstride = new long[Shape_p.Nd];
                  lidxstride[Shape_p.Nd-1]=1L;
                  for (int i = 1, lim = Shape_p.Nd; i < lim; ++i)
                  { lidxstride[Shape_p.Nd-i-1] = lidxstride[Shape_p.Nd-i]*Shape_p.Dim(Shape_p.Nd-i); }


                  for (int i = 0, lim=len; i < lim; ++i)
                    {
                      long _nidx0 = nidx[0];
                      // Splits the current linear index into a key by dividing by each stride from
                      // the outermost dimension inward.
                      for (int ii = 0; ii < Shape_p.Nd; ++ii)
                        {  tkey[ii]=(int)(_nidx0/lidxstride[ii]); _nidx0-=tkey[ii]*lidxstride[ii]; }

                      int k1=0;
                      for (; tkey[Stackdim] >= Varsb[k1+1]; ++k1) {};                      
                      tkey[Stackdim]=tkey[Stackdim]-Varsb[k1];
                      _s[0] = Vars[k1].GetShape().Linearidx(tkey);

                      // val is read in walk order from offset, so the i-th visited element takes
                      // val[offset+i].
                      _v[0] = val[offset+i];
                      Vars[k1].Set_values (_s,_v,primal);

                      // ikey[q] counts positions in dimension ndim-1-q; a counter that reaches its
                      // extent resets to zero and carries into the next outer level.
                      ikey[0]++;
                      //at least 2 dims

                      for (q=0; ((q < ndim-1) && ( ikey[q] == nsize[ndim-1-q] )); ++q)
                      {
                        ikey[q] = 0;
                        ikey[q+1]++;
                      }
                      // The level that did not wrap advances by its stride and all inner levels
                      // restart from it: with nsize {2,3}, strides {10,1} and start 0 the visited
                      // indexes are 0,1,2,10,11,12.
                      nidx[q]=nidx[q]+strides[ndim-q-1];
                      for (int j = 0; j < q; ++j)
                        nidx[j] = nidx[q];
                    } // for        
                }// Set_values

    public override void Set_values (long[] idxs,
                                    double[] val,
                                    bool primal)
                {
                  // Writes val[i] to the element at linear index idxs[i], making one
                  // single-element call to the owning part for each index.
                  long[] _nsub = new long[1];
                  double[] _val = new double[1];
                  int[] _idx = new int[Shape_p.Nd];

                  for (int i = 0, lim = idxs.Length; i < lim; ++i)
                    {
                      long _idx1 = idxs[i];
                      // Builds the key by dividing by the shape's Stride values from the first
                      // dimension onward.
                      for (int j1 = 0; j1 < Shape_p.Nd; ++j1)
                        { _idx[j1] = (int)(_idx1/Shape_p.Stride(j1));  _idx1-=_idx[j1]*Shape_p.Stride(j1);}

                      int j=0;
                      for (; _idx[Stackdim] >= Varsb[j+1]; ++j) {};
                      _idx[Stackdim]=_idx[Stackdim]-Varsb[j];
                      _nsub[0] = Vars[j].GetShape().Linearidx(_idx);
                      _val[0] = val[i];

                      Vars[j].Set_values(_nsub,_val,primal);

                    } // for
                }// Set_values

     

    public override void Values(long start, 
                                      int[] nsize, 
                                      long [] strides, 
                                      int offset, 
                                      double[] target,
                                      bool primal)
                {
                  // Walks the same strided block as the writing overload and stores the i-th
                  // visited element into target[offset+i].
                  int ndim = strides.Length;   
                  int len = nsize[0];
                  for (int i = 1, lim=nsize.Length; i < lim; ++i)
                  { len *= nsize[i];}
 
                  int q=0;
                  int start_dim=0;
                  long[] nidx0 = new long[Math.Max(nsize.Length-start_dim,0)];
                  for (int i = start_dim, lim=nsize.Length; i < lim;++i) { nidx0[q]=start; q++; }

                  long[] nidx=nidx0;
                  int[] ikey = new int[nsize.Length];
                  int[] tkey = new int[Shape_p.Nd]; 
                  long[] _s = new long[1];
 
                  for (int i = 0, lim=len; i < lim; ++i)
                    {
                      long _nidx0 = nidx[0];
                      // Here the key is built from the last dimension outward, using remainders
                      // and quotients of the extents; this gives the same row-major key as the
                      // stride division in Set_values.
                      for (int ii = 0; ii < Shape_p.Nd; ++ii)
                        {  tkey[Shape_p.Nd-ii-1]=(int)(_nidx0 % Shape_p.Dim(Shape_p.Nd-ii-1)); _nidx0/=Shape_p.Dim(Shape_p.Nd-ii-1); }
                      int k1=0;
                      for (; tkey[Stackdim] >= Varsb[k1+1]; ++k1) {};                      
                      tkey[Stackdim]=tkey[Stackdim]-Varsb[k1];

                      _s[0] = Vars[k1].GetShape().Linearidx(tkey);
                      Vars[k1].Values (_s,offset+i,target,primal);

                      ikey[0]++;
                      //at least 2 dims
                      int q1=0; 
                      // ikey[q1] counts the dimension ndim-1-q1, as in Set_values.
                      for (q1=0; ((q1 < ndim-1) && ( ikey[q1] == nsize[ndim-1-q1] )); ++q1)
                      {
                        ikey[q1] = 0;
                        ikey[q1+1]++;
                      }
                      nidx[q1]=nidx[q1]+strides[ndim-q1-1];
                      for (int j = 0; j < q1; ++j)
                        nidx[j] = nidx[q1];
                    } // for         
                }// Values
          
    public override void Values (long[] idxs,
                                    int offset,
                                    double[] target,
                                    bool primal)
                {
                  // Reads the element at idxs[i] into target[i+offset], routing each index to its
                  // owning part.
                  long[] _nsub = new long[1];
                  int[] _idx = new int[Shape_p.Nd];

                  for (int i = 0, lim = idxs.Length; i < lim; ++i)
                    {
                      long _idx1 = idxs[i];
                      for (int j1 = 0; j1 < Shape_p.Nd; ++j1)
                        { _idx[j1] = (int)(_idx1/Shape_p.Stride(j1));  _idx1-=_idx[j1]*Shape_p.Stride(j1);}
                      int j=0;
                      for (; _idx[Stackdim] >= Varsb[j+1]; ++j) {};                      
                      _idx[Stackdim]=_idx[Stackdim]-Varsb[j];

                      _nsub[0] = Vars[j].GetShape().Linearidx(_idx);
                      Vars[j].Values(_nsub,i+offset,target,primal);

                    } // for
                }// Values

       /**
         * <code>public override void</code> <code>Make_continuous(long[] idxs);</code>
         * See {@link Variable#Make_continuous long[])}
         *
         */
    public override void Make_continuous (long [] idxs)
                {
                  // Each index is routed to its owning part, and only that single element is
                  // marked continuous there.
                  long[] _nsub = new long[1];
                  int[] _idx = new int[Shape_p.Nd];

                  for (int i = 0, lim = idxs.Length; i < lim; ++i)
                    {
                      long _idx1 = idxs[i];
                      for (int j1 = 0; j1 < Shape_p.Nd; ++j1)
                        { _idx[j1] = (int)(_idx1/Shape_p.Stride(j1));  _idx1-=_idx[j1]*Shape_p.Stride(j1);}
                      int j=0;
                      for (; _idx[Stackdim] >= Varsb[j+1]; ++j) {};
                      _idx[Stackdim]=_idx[Stackdim]-Varsb[j];
                      _nsub[0] = Vars[j].GetShape().Linearidx(_idx);
                      Vars[j].Make_continuous(_nsub);

                    } // for
                }//Make_continuous
 
        /**
         * <code>public override void</code> <code>Make_integer(long[] idxs);</code>
         * See {@link Variable#Make_integer long[])}
         *
         */
    public override void Make_integer (long [] idxs)
                {

                  // Each index is routed to its owning part, and only that single element is
                  // marked integer there.
                  long[] _nsub = new long[1];
                  int[] _idx = new int[Shape_p.Nd];

                  for (int i = 0, lim = idxs.Length; i < lim; ++i)
                    {
                      long _idx1 = idxs[i];
                      for (int j1 = 0; j1 < Shape_p.Nd; ++j1)
                        { _idx[j1] = (int)(_idx1/Shape_p.Stride(j1));  _idx1-=_idx[j1]*Shape_p.Stride(j1);}
                      int j=0;
                      for (; _idx[Stackdim] >= Varsb[j+1]; ++j) {};
                      _idx[Stackdim]=_idx[Stackdim]-Varsb[j];
                      _nsub[0] = Vars[j].GetShape().Linearidx(_idx);
                      Vars[j].Make_integer(_nsub);

                    } // for
                }//Make_integer



    public override Expression AsExpr()
                  {
          // The expression has one term per element with coefficient one, and subs[i] is the
          // position of element i among the parts laid end to end in Vars order.
          long [] ptrb  = Tools.Range(0L,Shape_p.Size+1);
          double [] _ones = Tools.Ones((int)Shape_p.Size);
          long [] subs= new long[Shape_p.Size];


        if (Stackdim < 1)
          { //stacking along the simple dim
            // When stacking along the first dimension, the row-major order of the compound already
            // equals the parts concatenated, so subs is the identity.
            for (int i = 0, lim=(int)Shape_p.Size; i < lim; ++i) {subs[i]=i;}
          }
        else if (Stackdim >= Shape_p.Nd)
          { //stacking along the last dimension
            // Interleaves the parts element by element, stepping by the size of the first part:
            // two parts of size 3 give 0,3,1,4,2,5.
            int r=0;
            long stride= Vars[0].GetShape().Size;
            for (long i = 0, lim=stride; i < lim; ++i)
              { for (int j = 0, lim1 = Vars.Length; j < lim1; ++j) 
                  {subs[r]=j*stride+i;r++;}}
          }
       else
         {
           // n_coleading counts the positions in the dimensions before Stackdim; for each of them,
           // every part in turn contributes one contiguous block.
           int n_coleading = 1;
           for (int i = 0, lim=Stackdim; i < lim; ++i)
             { n_coleading *= Shape_p.Dim(i);}

           // iptr[j] is where part j starts in the concatenation, and istride[j] is how much of
           // part j earlier blocks have used.
           long [] istride = new long[Vars.Length];
           long [] iptr = new long[Vars.Length+1];
           for (int i = 1, lim = Vars.Length+1; i < lim; ++i)
             { iptr[i]=iptr[i-1]+Vars[i-1].GetShape().Size; }

           int k=0;
           for (int i = 0, lim = n_coleading; i < lim; ++i)
             {
               for (int j = 0, lim1=Vars.Length; j < lim1; ++j)
                 {
                   // A block of part j is Stride(Stackdim-1) of its elements: for parts shaped
                   // (2,1) and (2,2) stacked on dimension 1, with row-major strides 1 and 2, subs
                   // becomes 0,2,3,1,4,5.
                   for (long r=0, lim2=Vars[j].GetShape().Stride(Stackdim-1); r < lim2; ++r)
                     {
                       subs[k]=iptr[j]+istride[j]+r;
                       k++;
                     }                   
                   istride[j] += Vars[j].GetShape().Stride(Stackdim-1);
                 }
             }
          } // else
          Variable [] _vars = new Variable[Vars.Length];
          for (int i = 0, lim = Vars.Length; i < lim; ++i) { _vars[i]=Vars[i]; }
          return new Expr(ptrb, _vars, subs, _ones, (double[])null, Shape_p, (long[])null, 1);
    } // asExpr               
   
   //slice operations
    public override Variable Slice (int[] first, int[] last)
                  {
                    // Each dimension needs 0 <= first <= last <= extent, with last exclusive.
                    if (first.Length != last.Length)
                      { throw new LengthError("Mismatching array lengths"); }                    
                    if (first.Length != Shape_p.Nd)
                      { throw new SliceError("Slice has wrong number of dimensions"); }
                    for (int i=0, lim=first.Length; i < lim; i++)
                      {
                        if ((first[i] < 0 ) || ( first[i] > last[i] ) || (last[i] > Shape_p.Dim(i)))
                          { throw new SliceError("Slice index is out of bounds");}
                      }

                    // After the checks above, a dimension can be empty only when first equals
                    // last; then no part is consulted and an empty SliceVariable with the
                    // requested extents is returned.
                    bool isempty=false;
                    for (int i=0; i < first.Length; ++i)
                      {
                        if (first[i] >= last[i])
                          { isempty=true; }
                      }

                    if (isempty)
                      { //make it an empty slice
                        int ndim = first.Length;
                        int [] shp = new int[ndim];
                        for (int i=0; i < ndim; ++i)
                          {
                            if (first[i] < last[i])
                              { shp[i]=last[i]-first[i];}
                            else
                              { shp[i]=0; }
                          }
                        return new SliceVariable(this,new NDSet(shp),0,new long[ndim]);
                      }// isempty
                    // A one-dimensional slice goes through the scalar overload, which can reuse
                    // whole parts.
                    if (first.Length==1)
                      { //1D variable
                        return Slice(first[0],last[0]);}
                    
                    //ND variable
                    int nvd= Shape_p.Nd;
                    int [] firstd = new int[nvd];
                    int [] lastd = new int[nvd];

                    int d_first;
                    int rem_first;
                    // d_first is the part holding the first position along Stackdim. Because last
                    // is exclusive, d_last uses > and stops at the first part whose end reaches
                    // it. With Varsb {0,2,5}, first 1 and last 2 both fall in part 0, while last 3
                    // gives part 1 with rem_last 1.
                    for (d_first = 0; first[Stackdim] >= Varsb[d_first+1]; ++d_first) {};
                    rem_first = first[Stackdim] - Varsb[d_first];

                    int d_last;
                    int rem_last;
                    for (d_last = d_first; last[Stackdim] > Varsb[d_last+1]; ++d_last) {};
                    rem_last = last[Stackdim] - Varsb[d_last];

                    // Bounds in the other dimensions are copied unchanged; only the Stackdim
                    // entries are rewritten for each part.
                    for (int j=0; j < nvd; ++j)
                      {
                        firstd[j]=first[j];
                        lastd[j]=last[j];
                      }
                    if (d_first == d_last)
                      { //simple case, a little redundant
                        firstd[Stackdim]=rem_first;
                        lastd[Stackdim]=rem_last;
                        // A range inside one part is just a slice of that part, with its bounds
                        // shifted along Stackdim.
                        return Vars[d_first].Slice(firstd,lastd);
                      }
                     else
                      { //complicated case
                        // Otherwise the first part is cut from rem_first to its end and the last
                        // part from zero to rem_last, each part between is taken whole, and the
                        // pieces are stacked again along the same dimension.
                        Variable[] sliced = new Variable[d_last-d_first+1];
                        firstd[Stackdim]=rem_first;
                        lastd[Stackdim]=Vars[d_first].GetShape().Dim(Stackdim);
                        sliced[0]=Vars[d_first].Slice(firstd,lastd);
                        firstd[Stackdim]=0;
                        lastd[Stackdim]=rem_last;
                        sliced[sliced.Length-1]=Vars[d_last].Slice(firstd,lastd);
          
                        for (int j=1, lim=sliced.Length-1; j<lim; ++j)
                          {
                            firstd[Stackdim]=0;
                            lastd[Stackdim]=Vars[j+d_first].GetShape().Dim(Stackdim);
                            sliced[j]=Vars[j+d_first].Slice(firstd,lastd);
                          }
                        return new CompoundVariable(sliced,Stackdim);
                      }
                    
                  } //
    public override Variable Slice(int first, int last)
                  { 
        
                    // Slices a one-dimensional compound over the range from first up to last,
                    // exclusive.
                    if (Shape_p.Nd  != 1)
                      { throw new SliceError("Slice has wrong number of dimensions");}
                    if (first > last)
                      { throw new SliceError("Invalid slice range"); }
                    if (( first < 0 ) || ( last > Shape_p.Dim(0)))
                      { throw new SliceError("Slice index is out of bounds"); }
                    if (first == last)
                      { //just return an empty set
                        // An empty range gives an empty SliceVariable without touching the parts.
                        return new SliceVariable(this,new IntSet(0),0,new long[1]);
                      }

                    
                    int start_var;
                    int start_el;

                    int end_el;
                    int end_var;
                    
                    // Same part search as the N-dimensional overload: with Varsb {0,2,5}, first 1
                    // and last 4 give start_var 0, start_el 1, end_var 1 and end_el 2.
                    for (start_var = 0; first >= Varsb[start_var+1]; ++start_var) {};
                    start_el = first - Varsb[start_var];
                    
                    for (end_var = start_var; last > Varsb[end_var+1]; ++end_var) {};
                    end_el = last - Varsb[end_var];
                                 
                    if (start_var == end_var)
                      { return Vars[start_var].Slice(start_el,end_el); }
 
                    Variable [] sliced = new Variable[end_var-start_var+1];
                    // An edge part is sliced only when the range cuts it; a part the range covers
                    // entirely is reused as it is, and inner parts are always whole.
                    if (start_el > 0)
                      { sliced[0]=Vars[start_var].Slice(start_el, Vars[start_var].GetShape().Dim(0)); }
                    else
                      { sliced[0]=Vars[start_var]; }
                      
                    if (end_el < Vars[end_var].GetShape().Dim(0))
                      { sliced[sliced.Length-1]=Vars[end_var].Slice(0,end_el);}
                    else
                      { sliced[sliced.Length-1]=Vars[end_var];}

                    for (int i = 1; i < sliced.Length-1; ++i)
                      {
                        sliced[i]=Vars[start_var+i];
                      }

                    return new CompoundVariable(sliced,0);
                  }//                



    private static Set Compute_shape(Variable[] v, int dim)
      {
        // Every non-empty part must have the dimension count of the first part and match it in
        // every dimension but dim; parts of size zero are skipped. The extents along dim are
        // summed, so parts shaped (2,3) and (2,4) stacked on dimension 1 give (2,7).
        Set tmp=v[0].GetShape();
        int _dsum=0;
        for (int i = 0, _len=v.Length; i < _len; ++i)
          {
            if (v[i].GetShape().Size > 0)
              {
                if (v[i].GetShape().Nd != (tmp).Nd)
                  { throw new DimensionError("Mismatching variable shape");}
                for (int j = 0, _lim = tmp.Nd; j < _lim; ++j)
                  {
                    if ( (j != dim) && ( tmp.Dim(j) != v[i].GetShape().Dim(j) ))
                      { throw new DimensionError("Mismatching variable shape"); }
                  }
                _dsum += v[i].GetShape().Dim(dim);
              }
          }

        // A one-dimensional result is an IntSet of the total length.
        if (tmp.Nd==1)
          {return new IntSet(_dsum);}
                    
        int [] etmp = new int[(tmp).Nd];
        for (int _j = 0, _lim = tmp.Nd; _j < _lim; ++_j) { etmp[_j]=tmp.Dim(_j); }

        etmp[dim]=_dsum;

        return new NDSet(etmp);        
      }//_SHP

    private static Model Model_from_var(Variable[] vs)
      {
        // A null or empty array gives no model; otherwise the compound uses the model of the first
        // part.
        if (vs == null || vs.Length == 0)
          {return null;}
        return vs[0].GetModel();
      }//_MODEL

  }//CompoundVariable
}//pkg
