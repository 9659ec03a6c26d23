/*
 * Holds a model constraint that puts the matrices spanned by axes Conedim0 and Conedim1 of Shape
 * in the PSD cone. Native indices arrive for one triangle only. Computenidxs expands them to one
 * index per element of Shape before ModelConstraint receives them, while the fields keep the
 * compact inputs.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion
{
	/// <summary>
	/// Represents a list of constraints on the form
	/// $x^i \in S\_\{n_i\} for i=1,...,t,$
	/// where $S\_n$ is the set of n x n positive semidefinite matrices.
	/// </summary>
	public class PSDConstraint : ModelConstraint
	{
		readonly private int Conedim1;

		readonly private int Conedim0;

		readonly private int[] Shape;

		readonly private string Name;

		readonly private long[] Slackidxs;

		readonly private int[] Nativeidxs;

		readonly private int Conid;

		protected internal PSDConstraint(PSDConstraint c, Model m)
			: base((ModelConstraint)c, m)
		{
			this.Conid = c.Conid;
			this.Name = c.Name;
			this.Shape = c.Shape;
			this.Slackidxs = c.Slackidxs;
			this.Nativeidxs = c.Nativeidxs;
			this.Conedim0 = c.Conedim0;
			this.Conedim1 = c.Conedim1;
		}

		protected internal PSDConstraint(Model model, string name, int conid, int[] shape
			, int conedim0, int conedim1, long[] slackidxs, int[] nativeidxs)
			: base(model, name, shape, Computenidxs(shape, conedim0, conedim1, nativeidxs), conid
				)
		{
			this.Conid = conid;
			this.Nativeidxs = nativeidxs;
			this.Slackidxs = slackidxs;
			this.Name = name;
			this.Shape = shape;
			this.Conedim0 = conedim0;
			this.Conedim1 = conedim1;
		}

		public override string ToString()
		{
			throw new UnimplementedError("PSDConstraint.toString not implemented");
		}

		protected internal override ModelConstraint Clone(Model m)
		{
			return new PSDConstraint(this, m);
		}

		private static int[] Computenidxs(int[] shape, int d0, int d1, int[] nativeidxs)
		{
			int nd = shape.Length;
			// When d0 < d1, each matrix's upper triangle (j1 >= i1) is walked; otherwise its lower
			// triangle (j1 <= i1) is. In both cases first is the smaller axis and second the
			// larger.
			bool upper = d0 < d1;

			int first = (upper) ? d0 : d1;
			int second = (upper) ? d1 : d0;

			// Shape is folded into five blocks: the axes before first, axis first, the axes
			// between, axis second, and the axes after, with row-major strides. For shape (2,2)
			// and axes 0 and 1, dims is {1,2,1,2,1} and strides is {4,2,2,1,1}.
			int[] dims = { 1, 1, 1, 1, 1 };
			int[] strides = new int[5];
			int size = 1;
			for (int i = 0, _tmp_51 = shape.Length; i < _tmp_51; ++i)
				size *= (int)shape[i];
			for (int i = 0, _tmp_52 = (int)first; i < _tmp_52; ++i)
				dims[0] *= (int)shape[i];
			dims[1] = (int)shape[first];
			for (int i = first + 1, _tmp_53 = (int)second; i < _tmp_53; ++i)
				dims[2] *= (int)shape[i];
			dims[3] = (int)shape[second];
			for (int i = second + 1, _tmp_54 = (int)nd; i < _tmp_54; ++i)
				dims[4] *= (int)shape[i];
			strides[4] = 1;
			for (int i = 1, _tmp_55 = (int)5; i < _tmp_55; ++i)
				strides[5 - i - 1] = strides[5 - i] * dims[5 - i];

			int[] nidxs = new int[size];

			int k = 0;

			if (upper)
				for (int i0 = 0, _tmp_56 = (int)dims[0]; i0 < _tmp_56; ++i0)
					for (int i1 = 0, _tmp_57 = (int)dims[1]; i1 < _tmp_57; ++i1)
						for (int i2 = 0, _tmp_58 = (int)dims[2]; i2 < _tmp_58; ++i2)
							for (int j1 = i1, _tmp_59 = (int)dims[1]; j1 < _tmp_59; ++j1)
								for (int i4 = 0, _tmp_60 = (int)dims[4]; i4 < _tmp_60; ++i4)
								{
									// Each stored index fills element (i1,j1) and its mirror
									// (j1,i1), so a diagonal element is written twice with the
									// same value. j1 is bounded by dims[1] but indexes axis
									// second, so the two matrix axes must have equal length. For
									// shape (2,2) and nativeidxs {a,b,c}, the result is {a,b,b,c}.
									nidxs[(i0 * strides[0] + i1 * strides[1] + i2 * strides[2]
										 + j1 * strides[3] + i4 * strides[4])] = nativeidxs[k];

									nidxs[(i0 * strides[0] + j1 * strides[1] + i2 * strides[2]
										 + i1 * strides[3] + i4 * strides[4])] = nativeidxs[k];

									// k advances once per triangle element, so nativeidxs must
									// hold dims[0]*dims[2]*dims[4]*n(n+1)/2 entries, where n is
									// dims[1].
									++k;
								}
			else
				for (int i0 = 0, _tmp_61 = (int)dims[0]; i0 < _tmp_61; ++i0)
					for (int i1 = 0, _tmp_62 = (int)dims[1]; i1 < _tmp_62; ++i1)
						for (int i2 = 0, _tmp_63 = (int)dims[2]; i2 < _tmp_63; ++i2)
							for (int j1 = 0, _tmp_64 = (int)i1 + 1; j1 < _tmp_64; ++j1)
								for (int i4 = 0, _tmp_65 = (int)dims[4]; i4 < _tmp_65; ++i4)
								{
									// The lower walk gives the same result in the (2,2) example:
									// (1,0) writes b at positions 2 and 1.
									nidxs[(i0 * strides[0] + i1 * strides[1] + i2 * strides[2]
										 + j1 * strides[3] + i4 * strides[4])] = nativeidxs[k];

									nidxs[(i0 * strides[0] + j1 * strides[1] + i2 * strides[2]
										 + i1 * strides[3] + i4 * strides[4])] = nativeidxs[k];
									++k;
								}
			return nidxs;
		}
	}
}
