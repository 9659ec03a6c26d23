/*
 * Holds a model variable bounded both below and above. Dual_l and Dual_u read each bound's duals
 * through Dual_lu with true or false. LowerBoundVar and UpperBoundVar return
 * BoundInterfaceVariable views over the same shape, sparsity and native indices, each carrying the
 * matching bound flag. Its int native indices are widened to long for the ModelVariable base.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public class RangedVariable : ModelVariable
  {
    private int[] Shape;
    private string Name;
    private int[] Nativeidxs;
    private long[] Sparsity;
    private RangedVariable(RangedVariable v, Model m)
      : base(v,m)
    {

      this.Name = v.Name; 
      this.Nativeidxs = v.Nativeidxs; 
      this.Sparsity = v.Sparsity; 
      this.Shape = v.Shape; 

    }
    protected internal RangedVariable(Model model,string name,long varid,int[] shape,long[] sparsity,int[] nativeidxs)
      : base(model,name,shape,varid,sparsity,GlobalNativeIndexes(nativeidxs))
    {

      this.Nativeidxs = nativeidxs;
      this.Sparsity = sparsity;
      this.Name = name;
      this.Shape = shape;
    }
    public virtual StringBuffer ElementDesc(long index,StringBuffer sb)
    {
      // For example, this produces "x[...] : in range", or "_[...] : in range" when the variable
      // has no name.
      ElementName(index, sb); sb.A(" : in range"); return sb; 
    }
    protected internal virtual void Dual_u(int offset,double[] target)
    {
      Dual_lu(offset, target, false); 
    }
    protected internal virtual void Dual_l(int offset,double[] target)
    {
      Dual_lu(offset, target, true); 
    }
    public virtual BoundInterfaceVariable UpperBoundVar()
    {
      // A new long array is built on each call because BoundInterfaceVariable takes long indices,
      // while Shape and Sparsity are passed as the same arrays.
      var dest = new long[Nativeidxs.Length];
      for (int d = 0; d < Nativeidxs.Length; ++d) dest[d] = (long)(Nativeidxs[d]);
      return new BoundInterfaceVariable(GetModel(), Shape, Sparsity, dest, false); 
    }
    public virtual BoundInterfaceVariable LowerBoundVar()
    {
      var dest = new long[Nativeidxs.Length];
      for (int d = 0; d < Nativeidxs.Length; ++d) dest[d] = (long)(Nativeidxs[d]);
      return new BoundInterfaceVariable(GetModel(), Shape, Sparsity, dest, true); 
    }
    protected internal override ModelVariable Clone(Model m)
    {
      return new RangedVariable(this, m); 
    }
    private static long[] GlobalNativeIndexes(int[] nativeidxs)
    {
      long[] gnativeonedidxs = new long[nativeidxs.Length];
      for (int d = 0, len1 = nativeidxs.Length; d < len1; ++d)
        gnativeonedidxs[d] = (long)(nativeidxs[d]);
      return gnativeonedidxs; 
    }

  }
}
