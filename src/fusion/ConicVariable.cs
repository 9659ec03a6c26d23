/*
 * Holds a model variable built from int native indices, which are widened to long for the
 * ModelVariable base. ToString prints the name and shape, and Clone copies the fields into another
 * model while sharing the same arrays.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public class ConicVariable : ModelVariable
  {
    private int[] Nativeidxs;
    private int[] Shape;
    private string Name;
    private int Varid;
    private ConicVariable(ConicVariable v, Model m)
      : base(v,m)
    {
      this.Shape = v.Shape;
      this.Nativeidxs = v.Nativeidxs; 
      this.Shape = v.Shape; 
      this.Varid = v.Varid; 
      this.Name = v.Name; 

    }
    protected internal ConicVariable(Model model,string name,int varid,int[] shape,int[] nativeidxs)
      : base(model,name,shape,varid,null,GlobalNativeIndexes(nativeidxs))
    {

      this.Name = name;
      this.Varid = varid;
      this.Shape = shape;
      this.Nativeidxs = nativeidxs;
    }
    public override string ToString()
    {
      // This reads Shape[0], so it expects at least one dimension. For example, name "x" with
      // shape {2,3} prints "ConicVariable( 'x',(2,3) )", and an empty name skips the quoted part.
      StringBuffer sb = new StringBuffer(); sb.A("ConicVariable( "); if (Name.Length > 0) sb.A("'").A(Name).A("',"); sb.A("(").A(Shape[0]); for (int d = 1, len1 = Shape.Length; d < len1; ++d) sb.A(",").A(Shape[d]); sb.A(") )"); return sb.ToString(); 
    }
    protected internal override ModelVariable Clone(Model m)
    {
      return new ConicVariable(this, m); 
    }
    private static long[] GlobalNativeIndexes(int[] nativeidxs)
    {
      // Each index is widened to long unchanged, so 4 stays 4.
      long[] gnativeonedidxs = new long[nativeidxs.Length]; for (int d = 0, len1 = nativeidxs.Length; d < len1; ++d) gnativeonedidxs[d] = (long)(nativeidxs[d]); return gnativeonedidxs; 
    }
  }
}
