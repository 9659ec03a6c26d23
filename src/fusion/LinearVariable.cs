/*
 * Holds a model variable with an optional sparsity pattern; a null sparsity means dense. Its int
 * native indices are widened to long for the ModelVariable base. ToString reports the shape and
 * whether the variable is sparse.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public class LinearVariable : ModelVariable
  {
    private int[] Shape;
    private long[] Sparsity;
    private int[] Nativeidxs;
    private string Name;
    private LinearVariable(LinearVariable v, Model m)
      : base(v,m)
    {

      this.Nativeidxs = v.Nativeidxs; 
      this.Sparsity = v.Sparsity;
      this.Shape = v.Shape; 
      this.Name = v.Name; 

    }
    /// <summary>
    /// Unlike ConicVariable, varid here is a long, and the sparsity array is forwarded to the base
    /// unchanged.
    /// </summary>
    protected internal LinearVariable(Model model,string name,long varid,int[] shape,long[] sparsity,int[] nativeidxs)
      : base(model,name,shape,varid,sparsity,GlobalNativeIndexes(nativeidxs))
    {

      this.Name = name;
      this.Nativeidxs = nativeidxs;
      this.Sparsity = sparsity;
      this.Shape = shape;
    }
    public override string ToString()
    {
      // This handles a zero-dimensional shape. Shape {} prints "LinearVariable(())", and shape {4}
      // with sparsity prints "LinearVariable((4),sparse)".
      StringBuffer sb = new StringBuffer(); sb.A("LinearVariable(("); if (Shape.Length != 0) { sb.A(Shape[0]); for (int d = 1, len1 = Shape.Length; d < len1; ++d) sb.A(",").A(Shape[d]); } sb.A(")"); if (Sparsity != null) sb.A(",sparse"); sb.A(")"); return sb.ToString(); 
    }
    protected internal override ModelVariable Clone(Model m)
    {
      return new LinearVariable(this, m); 
    }
    private static long[] GlobalNativeIndexes(int[] nativeidxs)
    {
      var gnativeonedidxs = new long[nativeidxs.Length];
      for (int d = 0, len1 = nativeidxs.Length; d < len1; ++d)
        gnativeonedidxs[d] = nativeidxs[d];
      return gnativeonedidxs; 
    }

  }
}
