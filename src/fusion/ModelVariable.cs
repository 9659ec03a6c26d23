/*
 * Serves as the abstract base for variables that form a block of a model. It keeps the name, block
 * id, shape, sparsity and native indices, and forwards the last three to BaseVariable. Subclasses
 * implement Clone(Model) through the copy constructor, which shares these arrays.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public abstract class ModelVariable : BaseVariable
  {
    private long[] Sparsity;
    private int[] Shape;
    private long[] Modelvar_nativeidxs;
    private long Varid;
    private string Name;
    protected internal abstract ModelVariable Clone(Model m);
    protected internal ModelVariable(ModelVariable v, Model m)
      : base(v,m)
    {

      this.Name = v.Name; 
      this.Varid = v.Varid; 
      this.Modelvar_nativeidxs = v.Modelvar_nativeidxs; 
      this.Shape = v.Shape; 
      this.Sparsity = v.Sparsity; 
    }
    protected internal ModelVariable(Model model,string name,int[] shape,long varid,long[] sparsity,long[] modelvar_nativeidxs)
      : base(model,shape,sparsity,modelvar_nativeidxs)
    {

      this.Name = name;
      this.Varid = varid;
      this.Shape = shape;
      this.Sparsity = sparsity;
      this.Modelvar_nativeidxs = modelvar_nativeidxs;
    }
    public virtual void ElementName(long index,StringBuffer sb)
    {
      // An empty name is printed as "_", and Set.IndexToString renders the linear index against
      // Shape inside brackets.
      sb.A(Name.Length == 0 ? "_" : Name).A("[").A(Set.IndexToString(Shape,index)).A("]");
    }
    public override void Remove()
    {
      // This removes the entire block identified by Varid from the model, not only the elements of
      // this object.
      GetModel().RemoveVariableBlock(Varid); 
    }
  }
}
