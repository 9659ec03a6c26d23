/*
 * Records the cone dimension, shape, cone id, slack indices and native indices of a linear PSD
 * constraint, and passes the native indices and cone id unchanged to ModelConstraint.
 * DomainToString renders one element's position for text output.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
	/// <summary>
	/// A constraint on the form
	/// $expr \in S\_n$, where \(S_n\) is the set of positive
	/// semidefinite matrices.
	/// </summary>
	public class LinearPSDConstraint : ModelConstraint
	{
		readonly private int Conedim;

		readonly private int[] Shape;

		readonly private int Conid;

		readonly private long[] Slackidxs;

		readonly private int[] Nativeidxs;

		protected internal LinearPSDConstraint(LinearPSDConstraint c, Model m)
			: base((ModelConstraint)c, m)
		{
			this.Conid = c.Conid;
			this.Slackidxs = c.Slackidxs;
			this.Nativeidxs = c.Nativeidxs;
			this.Conedim = c.Conedim;
			this.Shape = c.Shape;
		}

		protected internal LinearPSDConstraint(Model model, string name, int conid, int[]
			 shape, int conedim, int[] nativeidxs, long[] slackidxs)
			: base(model, name, shape, nativeidxs, conid)
		{
			this.Conid = conid;
			this.Slackidxs = slackidxs;
			this.Nativeidxs = nativeidxs;
			this.Conedim = conedim;
			this.Shape = shape;
		}

		protected internal virtual void DomainToString(long i, StringBuffer sb)
		{
			int[] idx = Set.Idxtokey(Shape, i);
			// Set.Idxtokey turns flat index i into coordinates over Shape. For idx (1,2) and Shape
			// (3,3) the text reads " : element (1,2) in a positive semi-definite cone of size
			// (3,3)". The size loop runs over idx.Length, the number of coordinates returned.
			sb.A(" : element (").A(idx[0]);
			for (int k = 1, _tmp_17 = idx.Length; k < _tmp_17; ++k)
				sb.A(",").A(idx[k]);
			sb.A(") in a positive semi-definite cone of size (").A(Shape[0]);
			for (int k = 1, _tmp_18 = idx.Length; k < _tmp_18; ++k)
				sb.A(",").A(Shape[k]);
			sb.A(")");
		}

		protected internal override ModelConstraint Clone(Model m)
		{
			return new LinearPSDConstraint(this, m);
		}
	}
}
