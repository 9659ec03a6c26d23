/*
 * Holds a model variable whose elements are symmetric across two cone dimensions. Fullnativeidxs
 * expands the stored triangle of native indices into a full array over the whole shape. It writes
 * each stored index, encoded as -(i+1), to both mirrored positions. Clone carries Barvaridxs
 * across and points the Model field at the target model.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
  public class PSDVariable : ModelVariable
  {
    private Model Model;
    private int[] Barvaridxs;
    private int Conedim2;
    private int Conedim1;
    private int[] Shape;
    private string Name;
    private long[] Nativeidxs;
    private int Varid;
    private PSDVariable(PSDVariable v, Model m)
      : base(v,m)
    {

      this.Varid = v.Varid;
      this.Nativeidxs = v.Nativeidxs; 
      this.Name = v.Name; 
      this.Shape = v.Shape; 
      this.Conedim1 = v.Conedim1; 
      this.Conedim2 = v.Conedim2; 
      // Model takes the target model m, not the model of v.
      this.Model = m; 
      this.Barvaridxs = v.Barvaridxs; 
    }
    protected internal PSDVariable(Model model,string name,int varid,int[] shape,int conedim1,int conedim2,int[] barvaridxs,long[] nativeidxs)
      : base(model,name,shape,varid,null,Fullnativeidxs(shape,conedim1,conedim2,nativeidxs))
    {

      this.Varid = varid; 
      this.Nativeidxs = nativeidxs;
      this.Name = name;
      this.Shape = shape;
      this.Conedim1 = conedim1;
      this.Conedim2 = conedim2;
      this.Model = model; 
      this.Barvaridxs = barvaridxs;
    }
    public override string ToString()
    {
      StringBuffer sb = new StringBuffer(); sb.A("PSDVariable("); if (Name.Length > 0) sb.A("'").A(Name).A("',"); sb.A(Shape[0]); for (int d = 1, len1 = Shape.Length; d < len1; ++d) sb.A(",").A(Shape[d]); sb.A(")"); return sb.ToString(); 
    }
    public virtual StringBuffer ElementDesc(long index,StringBuffer sb)
    {
      // The output is the element name followed by the cone-membership text.
      ElementName(index, sb); sb.A(" : element in positive semidefinite cone"); return sb; 
    }
    protected internal override ModelVariable Clone(Model m)
    {
      return new PSDVariable(this, m); 
    }
    private static long[] Fullnativeidxs(int[] shape ,int conedim1,int conedim2,long[] nativeidxs)
    {
      // The shape is viewed as pre x sz1 x mid x sz2 x post, with a and b being the smaller and
      // larger cone dimension. For each k, sz1_i runs from k upward, so one triangle including the
      // diagonal is read in order and written at (sz1_i,k) and (k,sz1_i). For shape {3,3} with
      // cone dimensions 0 and 1, six indices are read for nine slots; the second, say 7, becomes
      // -8 at flat positions 3 and 1.
      int nd = shape.Length; bool conedimrev = conedim1 < conedim2; int a = (conedim1 < conedim2) ? (conedim1) : (conedim2); int b = !conedimrev ? (conedim1) : (conedim2); int pre = 1; for (int d = 0, len1 = a; d < len1; ++d) pre *= (shape[((int)(d))]); int sz1 = shape[((int)(a))]; int mid = 1; for (int d = a + 1, len2 = b; d < len2; ++d) mid *= (shape[((int)(d))]); int sz2 = shape[((int)(b))]; int post = 1; for (int d = b + 1, len3 = nd; d < len3; ++d) post *= (shape[((int)(d))]); var full = new long[pre * sz1 * mid * sz2 * post]; int _post = post; int _sz2post = _post * sz2; int _midsz2post = _sz2post * mid; int _sz1midsz2post = _midsz2post * sz1; int _i = 0; for (int p = 0, len4 = pre; p < len4; ++p) for (int k = 0, len5 = sz2; k < len5; ++k) for (int m = 0, len6 = mid; m < len6; ++m) for (int sz1_i = k, len7 = sz1; sz1_i < len7; ++sz1_i) for (int q = 0, len8 = post; q < len8; ++q) { full[p * _sz1midsz2post + sz1_i * _midsz2post + m * _sz2post + k * _post + q] = -((nativeidxs[_i]) + 1L); full[p * _sz1midsz2post + k * _midsz2post + m * _sz2post + sz1_i * _post + q] = -((nativeidxs[_i]) + 1L); _i += 1; } return full; 
    }
    
  }
}
