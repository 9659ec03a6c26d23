/*
 * Represents a variable given directly by a shape, an optional sparsity and native indices, with
 * no name or block id. Its copy constructor shares the source's arrays and model.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public class SliceVariable : BaseVariable
  {
    private int[] Shape;
    private long[] Sparsity;
    private long[] Nativeidxs;
    protected internal SliceVariable(Model m, int[] shape,long[] sparsity,long[] nativeidxs)
      : base(m, shape, sparsity, nativeidxs)
    {

      this.Nativeidxs = nativeidxs; 
      this.Sparsity = sparsity; 
      this.Shape = shape; 
    }
    protected internal SliceVariable(SliceVariable v)
      : base(v,v.GetModel())
    {
      this.Nativeidxs = v.Nativeidxs; 
      this.Sparsity = v.Sparsity; 
      this.Shape = v.Shape; 
    }
  }
}
