/*
 * Holds a model variable whose native indices are passed to the ModelVariable base in the encoded
 * form -(i+1), which turns every nonnegative index into a negative one. Its elements can be made
 * continuous, which does nothing here, but never integer. Clone shares the stored arrays with the
 * copy.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public class LinearPSDVariable : ModelVariable
  {
    private int[] Shape;
    private string Name;
    private int Varid;
    private long[] Nativeidxs;
    private int Conedim;
    private LinearPSDVariable(LinearPSDVariable v, Model m)
      : base(v,m)
    {
      this.Conedim = v.Conedim;
      this.Varid = v.Varid; 
      this.Name = v.Name; 
      this.Shape = v.Shape; 
      this.Nativeidxs = v.Nativeidxs;

    }
    protected internal LinearPSDVariable(Model model,string name,int varid,int[] shape,int conedim,long[] nativeidxs)
      : base(model,name,shape,varid,null,GlobalNativeIndexes(nativeidxs))
    {

      this.Name = name;
      this.Conedim = conedim;
      this.Varid = varid;
      this.Shape = shape; 
      this.Nativeidxs = nativeidxs;
    }
    public override string ToString()
    {
      // This uses the same "PSDVariable(" prefix as PSDVariable. For example, name "X" with shape
      // {3,3} prints "PSDVariable('X',3,3)".
      StringBuffer sb = new StringBuffer(); sb.A("PSDVariable("); if (Name.Length > 0) sb.A("'").A(Name).A("',"); sb.A(Shape[0]); for (int d = 1, len1 = Shape.Length; d < len1; ++d) sb.A(",").A(Shape[d]); sb.A(")"); return sb.ToString(); 
    }
    public virtual void Make_continuous(long[] idxs)
    {
    }
    public virtual void Make_integer(long[] idxs)
    {
      // This always throws, whatever the indices, so integrality can never be imposed on these
      // elements.
      throw new UnimplementedError("Cannot make PSDVariable elements integer"); 
    }
    protected internal override ModelVariable Clone(Model m)
    {
      return new LinearPSDVariable(this, m); 
    }
    private static long[] GlobalNativeIndexes(long[] nativeidxs)
    {
      // The encoding maps index 0 to -1 and index 5 to -6, and it is applied to every entry in
      // order.
      long[] gnativeonedidxs = new long[nativeidxs.Length]; for (int d = 0, len1 = nativeidxs.Length; d < len1; ++d) gnativeonedidxs[d] = -((nativeidxs[((int)(d))]) + 1L); return gnativeonedidxs; 
    }
  }
}
