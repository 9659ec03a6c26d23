using evnerel.fusion.Utils;

namespace evnerel.fusion
{
	/// <summary>
	/// This class
	/// represents a bound constraint on an expression or a
	/// part of the expression, i.e. a (mathematical) constraint
	/// of the following forms:
	///  Expr <=  UpperBound(),
	///  Expr >=  LowerBound(),
	///  Expr_i <= UpperBound_i,
	///  Expr_i >= LowerBound_i,
	///  Expr_ij <= UpperBound_ij,
	///  Expr_ij >= LowerBound_ij
	/// </summary>
	public class BoundInterfaceConstraint : SliceConstraint
	{
		/// <summary>
		/// True selects the lower bound duals, false the upper bound duals.
		/// </summary>
		readonly private bool islower;

		protected internal BoundInterfaceConstraint(Model m, int[] shape, int[] nativeidxs
			, bool islower)
			: base(m, shape, nativeidxs)
		{
			this.islower = islower;
		}

		/// <summary>
		/// Keeps the sliced element indices from c and restores which bound this wraps, which the
		/// plain slice would lose.
		/// </summary>
		private BoundInterfaceConstraint(SliceConstraint c, bool islower)
			: base(c)
		{
			this.islower = islower;
		}

		/// <summary>
		/// <p>The dual values of the bound part of the constraint.</p>
		/// </summary>
		/// <returns>The dual values, one per element of the constraint.</returns>
		public override double[] Dual()
		{
			double[] res = new double[GetSize()];
			// Fills res starting at offset 0 with the duals of the chosen side only.
			Dual_lu(0, res, islower);
			return res;
		}

		/// <summary>
		/// <p>Create a subcomponent of THIS constraint, analogously to Var.slice.</p>
		/// </summary>
		/// <param name="firsta">The first element index.</param>
		/// <param name="lasta">The last element PLUS ONE index.</param>
		public override Constraint Slice(int[] firsta, int[] lasta)
		{
			Constraint c = base.Slice(firsta, lasta);
			// Rewraps the slice so Dual keeps reporting the same bound side.
			return From_(c);
		}

		/// <summary>
		/// <p>Create a subcomponent of THIS constraint, analogously to Var.slice</p>
		/// </summary>
		/// <param name="first">The first flat element index.</param>
		/// <param name="last">The last flat element PLUS ONE index.</param>
		public override Constraint Slice(int first, int last)
		{
			Constraint c = base.Slice(first, last);
			return From_(c);
		}

		/// <summary>
		/// <p>Create a subcomponent of THIS constraint, with an explicit
		/// list of elements to pick. This is analogous to Var.pick()</p>
		/// </summary>
		/// <param name="idxa">A list of indexes of individual elements in this constraint.</param>
		public override Constraint Index(int[] idxa)
		{
			Constraint c = base.Index(idxa);
			return From_(c);
		}

		/// <summary>
		/// <p>Create a subcomponent consisting of a single element of THIS
		/// constraint.</p>
		/// </summary>
		public override Constraint Index(int idx)
		{
			Constraint c = base.Index(idx);
			return From_(c);
		}

		/// <summary>
		/// Returns null when the base slice is not a SliceConstraint, so callers of Slice and Index
		/// can get null.
		/// </summary>
		private BoundInterfaceConstraint From_(Constraint c)
		{
			if (c is SliceConstraint)
				return new BoundInterfaceConstraint((SliceConstraint)c, islower);
			else
				return null;
		}
	}
}
