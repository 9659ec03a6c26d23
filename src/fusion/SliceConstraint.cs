using evnerel.fusion.Utils;

namespace evnerel.fusion
{
	/// <summary>
	/// Represents a slice of a constraint, e.g. a row from a larger constraint.
	/// </summary>
	public class SliceConstraint : Constraint
	{
		/// <summary>
		/// Shares the element indices of c under the same model.
		/// </summary>
		protected internal SliceConstraint(SliceConstraint c)
			: base((Constraint)c, c.GetModel())
		{
		}

		protected internal SliceConstraint(Model model, int[] shape, int[] nativeidxs)
			: base(model, shape, nativeidxs)
		{
		}

		public override string ToString()
		{
			StringBuffer sb = new StringBuffer();
			sb.A("SliceConstraint()");
			return sb.ToString();
		}
	}
}
