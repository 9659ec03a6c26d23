using evnerel.fusion.Utils;

namespace evnerel.fusion
{
	/// <summary>
	/// Represents a constraint on the form
	/// ConstrntLO <= Expr <= ConstrntHI
	/// </summary>
	public class RangedConstraint : ModelConstraint
	{
		readonly private int[] Nativeidxs;

		readonly private int[] Shape;

		/// <summary>
		/// Copy for another model; the arrays are shared with c.
		/// </summary>
		protected internal RangedConstraint(RangedConstraint c, Model m)
			: base((ModelConstraint)c, m)
		{
			this.Shape = c.Shape;
			this.Nativeidxs = c.Nativeidxs;
		}

		protected internal RangedConstraint(Model model, string name, int[] shape, int[] 
			nativeidxs, int conid)
			: base(model, name, shape, nativeidxs, conid)
		{
			this.Shape = shape;
			this.Nativeidxs = nativeidxs;
		}

		/// <summary>
		/// <p>Create a constraint that represents
		/// the upper bound part of this constraint. You can
		/// only do slicing (SliceConstraint) and indexing (IndexConstraint)
		/// on this part of the constraint.</p>
		/// </summary>
		public virtual BoundInterfaceConstraint UpperBoundCon()
		{
			// Both bound views share Nativeidxs with this constraint; only the side flag differs.
			return new BoundInterfaceConstraint(GetModel(), Shape, Nativeidxs, false);
		}

		/// <summary>
		/// <p>Create a constraint that represents
		/// the lower bound part of this constraint. You can
		/// only do slicing (SliceConstraint) and indexing (IndexConstraint)
		/// on this part of the constraint.</p>
		/// </summary>
		public virtual BoundInterfaceConstraint LowerBoundCon()
		{
			return new BoundInterfaceConstraint(GetModel(), Shape, Nativeidxs, true);
		}

		protected internal override ModelConstraint Clone(Model m)
		{
			return new RangedConstraint(this, m);
		}
	}
}
