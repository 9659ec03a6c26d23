/*
 * Represents one bound side of a ranged variable, with the flag Islower recording whether it is
 * the lower (true) or upper (false) bound. Dual reads that side's duals through Dual_lu. Every
 * shape-changing operation (Transpose, Pick, Diag, Antidiag, Slice) runs the SliceVariable version
 * and then rewraps the result through From_, so the bound side survives any chain of operations.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public class BoundInterfaceVariable : SliceVariable
  {
    private bool Islower;
    protected internal BoundInterfaceVariable(Model m, int[] shape, long[] sparsity, long[] nativeidxs,bool islower)
      : base(m, shape, sparsity, nativeidxs)
    {

      this.Islower = islower; 
    }
    private BoundInterfaceVariable(SliceVariable v, bool islower)
      : base(v)
    {

      this.Islower = islower; 
    }
    public override double[] Dual()
    {
      // Dual fills a fresh buffer of GetSize() entries from offset 0, and Islower selects which
      // bound's duals are written.
      double[] target = new double[GetSize()]; Dual_lu(0, target, Islower); return target;
    }
    public override Variable Transpose()
    {
      return From_(base.Transpose()); 
    }
    public override Variable Pick(int[] i0, int[] i1, int[] i2)
    {
      return From_(base.Pick(i0, i1, i2)); 
    }
    public override Variable Pick(int[] i0, int[] i1)
    {
      return From_(base.Pick(i0, i1)); 
    }
    public override Variable Pick(int[, ] midxs)
    {
      return From_(base.Pick(midxs)); 
    }
    public override Variable Pick(int[] idxs)
    {
      return From_(base.Pick(idxs)); 
    }
    public override Variable Antidiag(int index)
    {
      return From_(base.Antidiag(index)); 
    }
    public override Variable Antidiag()
    {
      return From_(base.Antidiag()); 
    }
    public override Variable Diag(int index)
    {
      return From_(base.Diag(index)); 
    }
    public override Variable Diag()
    {
      return From_(base.Diag()); 
    }
    public override Variable Slice(int[] firsta,int[] lasta)
    {
      return From_(base.Slice(firsta, lasta)); 
    }
    public override Variable Slice(int first,int last)
    {
      return From_(base.Slice(first, last)); 
    }
    private BoundInterfaceVariable From_(Variable v)
    {
      int[] shape = v.GetShape();
      int numinst1 = v.NumInst();
      var nativeidxs1 = new long[numinst1];
      long[] sparsity1 = null;
      // When every element is instantiated, for example 2x3 with 6 instances, the result is dense
      // and sparsity stays null. With 4 instances, both the sparsity and the index arrays of
      // length 4 are filled.
      if (v.GetSize() == numinst1)
        v.Inst(0,nativeidxs1);
      else
      {
        sparsity1 = new long[numinst1];
        v.Inst(0, sparsity1, 0, nativeidxs1);
      }
      // Uses the shape of v.
      return new BoundInterfaceVariable(v.GetModel(), shape, sparsity1, nativeidxs1,Islower); 
    }
  }
}
