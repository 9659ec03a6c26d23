/*
 * Represents an empty variable that has a shape but no instantiated elements. The base receives a
 * null model and empty sparsity and index arrays. NumInst returns 0, and the instance, value and
 * integrality methods do nothing. Index and Slice only compute the shape of the result and return
 * a new NilVariable, checking slice bounds against the stored shape.
 */
using System;
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public class NilVariable : BaseVariable
  {
    private int[] Shape;
    protected internal NilVariable(int[] shape)
      : base(null, Tools.Arraycopy(shape),new long[]{},new long[]{})
    {

      // The shape is copied element by element into a new array, so later changes to the caller's
      // array do not alter Shape.
      int dst1 = 0; var dest0 = new int[shape.Length]; for (int d = 0, len1 = shape.Length; d < len1; ++d) { dest0[dst1] = shape[d]; dst1 += 1; }
      this.Shape = dest0;
    }
    /// <summary>
    /// The parameterless form creates a zero-dimensional variable.
    /// </summary>
    protected internal NilVariable()
      : this(new int[]{})
    {
    }
    public virtual StringBuffer ElementDesc(long index,StringBuffer sb)
    {
      return sb; 
    }
    public virtual void ElementName(long index,StringBuffer sb)
    {
    }
    public override int NumInst()
    {
      return 0; 
    }
    public virtual int Inst(int offset,long[] sparsity,long[] basevar_nativeidxs)
    {
      return 0; 
    }
    public override void Inst(int offset,long[] nindex)
    {
    }
    public override void Set_values(double[] target,bool primal)
    {
    }
    public override void Values(int offset,double[] target,bool primal)
    {
    }
    public override void Make_continuous()
    {
    }
    public override void Make_integer()
    {
    }
    public override string ToString()
    {
      return "NilVariable"; 
    }
    public override Variable Index(int[] first)
    {
      // The result keeps the rank and has size 1 in each dimension; the given index is not
      // checked.
      int dst1 = 0; var dims = new int[Shape.Length]; for (int d = 0, len1 = Shape.Length; d < len1; ++d) { dims[dst1] = 1; dst1 += 1; }
      return new NilVariable(dims); 
    }
    public override Variable Index(int first)
    {
      int dst2 = 0; var dims = new int[Shape.Length]; for (int d = 0, len2 = Shape.Length; d < len2; ++d) { dims[dst2] = 1; dst2 += 1; }
      return new NilVariable(dims); 
    }
    public override Variable Slice(int[] first,int[] last)
    {
      // Both first and last must have the same rank as Shape, and each dimension needs 0 <= first
      // < last <= Shape[d]. For example, shape {4,5} with first {1,0} and last {3,5} gives {2,5}.
      if ((Shape.Length != first.Length || Shape.Length != last.Length)) throw new DimensionError("Mismatching slice shape"); for (int d = 0, len1 = first.Length; d < len1; ++d) if (last[d] <= first[d] || first[d] < 0 || last[d] > Shape[d]) throw new SliceError("Slice is out of bounds"); int dst3 = 0; var dims = new int[Shape.Length]; for (int d = 0, len2 = Shape.Length; d < len2; ++d) { dims[dst3] = last[d] - first[d]; dst3 += 1; }
      return new NilVariable(dims); 
    }
    public override Variable Slice(int first,int last)
    {
      // The bounds are checked against Shape[0] before the rank check. For example, shape {6} with
      // Slice(2,5) gives {3}, while a 2-D shape passes the bounds test but then raises
      // DimensionError.
      if ((last <= first || first < 0 || last > Shape[0])) throw new SliceError("Slice is out of bounds"); if (Shape.Length != 1) throw new DimensionError("Mismatching slice shape"); return new NilVariable(new [] {(last - first)}); 
    }
  }
}
