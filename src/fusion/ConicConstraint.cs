/*
 * Holds a constraint of an expression in a cone domain. The constructor passes ModelConstraint
 * each native index n, and the cone id, encoded as -(1+n), while its own fields keep the unencoded
 * values. Clone goes through the copy constructor.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
	/// <summary>
	/// Represents a conic constraint on the form
	/// expr \in K, where K is a conic domain.
	/// </summary>
	public class ConicConstraint : ModelConstraint
	{
		readonly private string[][] Indexnames;

		readonly private int[] Nativeidxs;

		readonly private bool Names_flushed;

		readonly private string Name;

		readonly private int[] Shape;

		readonly private ConeDomain Dom;

		readonly private int Conid;

		/// <summary>
		/// Only array references are assigned, so a clone shares its Shape, Nativeidxs and
		/// Indexnames arrays with the source.
		/// </summary>
		protected internal ConicConstraint(ConicConstraint c, Model m)
			: base((ModelConstraint)c, m)
		{
			this.Dom = c.Dom;
			this.Conid = c.Conid;
			this.Shape = c.Shape;
			this.Name = c.Name;
			this.Nativeidxs = c.Nativeidxs;
			this.Names_flushed = c.Names_flushed;
			this.Indexnames = c.Indexnames;
		}

		protected internal ConicConstraint(Model model, string name, ConeDomain dom, int[]
			 shape, int conid, int[] nativeidxs, string[][] indexnames)
			: base(model, name, shape, Auxnames(model, name, dom, shape, conid, 
				nativeidxs, indexnames), -(1 + conid))
		{
			this.Dom = dom;
			this.Shape = shape;
			this.Name = name;
			this.Nativeidxs = nativeidxs;
			this.Indexnames = indexnames;
			this.Conid = conid;
			this.Names_flushed = false;
		}

		public override string ToString()
		{
			StringBuffer sb = new StringBuffer();
			sb.A("ConicConstraint('").A(Name).A("')");
			return sb.ToString();
		}

		protected internal virtual void DomainToString(long i, StringBuffer sb)
		{
			throw new UnimplementedError("ConicConstraint.domainToString");
		}

		protected internal override ModelConstraint Clone(Model m)
		{
			return new ConicConstraint(this, m);
		}

		private static int[] Auxnames(Model model, string name, ConeDomain dom, int[] shape
			, int conid, int[] nativeidxs, string[][] indexnames)
		{
			// Each native index n becomes -(1+n), so 0 maps to -1 and 4 maps to -5. The output has
			// the same length and order as nativeidxs, and an empty input gives an empty array.
			int tmp_5 = 0, tmp_6 = 0, tmp_7 = nativeidxs.Length - tmp_6;
			int[] tmp_8 = new int[tmp_7 > tmp_6 ? (tmp_7 - tmp_6) : 0];
			for (int _tmp_19 = tmp_6, _tmp_20 = nativeidxs.Length; _tmp_19 < _tmp_20; ++_tmp_19)
			{
				tmp_8[tmp_5] = (-(1 + nativeidxs[_tmp_19]));
				++tmp_5;
			}
			return tmp_8;
		}
	}
}
