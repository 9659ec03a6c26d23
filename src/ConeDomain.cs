using System;

namespace evnerel
{
  namespace fusion
  {
    /// <summary>
    /// Specifying options of conic Domain.
    /// </summary>
    public sealed class ConeDomain
    {
      protected internal string[][] Indexnames;

      /// <summary>
      /// Size of conic domain
      /// </summary>
      protected internal long Domsize;

      /// <summary>
      /// Offset vector if needed
      /// </summary>
      protected internal double[] Domofs;

      /// <summary>
      /// Alpha
      /// </summary>
      protected internal double[] Alpha;
      /// <summary>
      /// Array represeting the dimensions of the domain
      /// </summary>
      protected internal int[] Shape;

      /// <summary>
      /// Integrality flag
      /// </summary>
      protected internal bool Int_flag;
      /// <summary>
      /// Have we defined an axis yet
      /// </summary>
      protected internal bool Axisset;

      /// <summary>
      /// Which axis is the conic axis on
      /// </summary>
      protected internal int Axisidx;

      protected internal QConeKey Key;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="k">Conic key</param>
      /// <param name="alpha">Alpha term for Power Cone</param>
      /// <param name="d">Shape of the domain</param>
      protected internal ConeDomain(QConeKey k, double[] alpha, int[] d)
      {
        // The shape is copied so later changes by the caller do not affect the domain.
        Shape = (d != null) ? evnerel.fusion.Utils.Tools.Arraycopy(d) : null;

        Domsize = 0;
        Alpha = alpha;
        Key = k;
        Axisidx = 0;
        Axisset = false;
        Int_flag = false;
        Domofs = null;
        Indexnames = null;
      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="k">Conic key</param>
      /// <param name="d">Shape of the domain</param>
      protected internal ConeDomain(QConeKey k, int[] d)
        : this(k, (double[])null, d)
      {
      }

      /// <summary>
      /// Clone constructor
      /// </summary>
      private ConeDomain(ConeDomain other)
      {
        this.Key = other.Key;
        this.Axisidx = other.Axisidx;
        this.Axisset = other.Axisset;
        this.Int_flag = other.Int_flag;
        this.Shape = other.Shape;
        this.Alpha = other.Alpha;
        this.Domofs = other.Domofs;
        this.Domsize = other.Domsize;
        this.Indexnames = other.Indexnames;
      }

      /// <summary>
      /// Returns True if the shap argument matches the internal shape, or if the
      /// internal shape is not defined.
      /// </summary>
      protected internal bool Match_shape(int[] shp)
      {
        // An unset shape matches any shape.
        return Shape == null || Set.Match(shp, Shape);
      }

      /// <summary>
      /// Marks the variables to be an integer.
      /// </summary>
      public ConeDomain Integral()
      {
        Int_flag = true;
        return this;
      }

      /// <summary>
      /// Return true if the cone-axis has been set.  See <c>GetAxis</c>.
      /// </summary>
      public bool AxisIsSet()
      {
        return Axisset;
      }

      /// <returns>Return the index of the axis that defines the conic subspace.</returns>
      public int GetAxis()
      {
        return Axisidx;
      }

      /// <summary>
      /// Sets the index of the cone axis.
      /// </summary>
      /// <param name="a">Index of the cone axis</param>
      /// <returns>This object</returns>
      public ConeDomain Axis(int a)
      {
        Axisidx = a;
        Axisset = true;
        return this;
      }

      /// <summary>
      /// Changes the shape of the cone domain. 
      /// </summary>
      /// <param name="dim0">Shape dimension</param>
      /// <param name="dim1">Shape dimension</param>
      /// <param name="dim2">Shape dimension</param>
      /// <returns>This object</returns>
      public ConeDomain WithShape(int dim0, int dim1, int dim2)
      {
        return WithShape_(new int[] { dim0, dim1, dim2 });
      }

      /// <summary>
      /// Changes the shape of the cone domain. 
      /// </summary>
      /// <param name="dim0">Shape dimension</param>
      /// <param name="dim1">Shape dimension</param>
      /// <returns>This object</returns>
      public ConeDomain WithShape(int dim0, int dim1)
      {
        return WithShape_(new int[] { dim0, dim1 });
      }

      /// <summary>
      /// Changes the shape of the cone domain. 
      /// </summary>
      /// <param name="dim0">Shape dimension</param>
      /// <returns>This object</returns>
      public ConeDomain WithShape(int dim0)
      {
        return WithShape_(new int[] { dim0 });
      }

      /// <summary>
      /// Changes the shape of the cone domain. 
      /// </summary>
      /// <param name="shp">Shape of the domain</param>
      /// <returns>This object</returns>
      /// <seealso cref="WithShape(int,int)"/>
      /// <seealso cref="WithShape(int)"/>
      /// <seealso cref="WithShape(int,int,int)"/>
      public ConeDomain WithShape(int[] shp)
      {
        // The array is copied here, while the fixed-arity overloads pass new arrays directly.
        return WithShape_(evnerel.fusion.Utils.Tools.Arraycopy(shp));
      }

      private ConeDomain WithShape_(int[] shp)
      {
        Shape = shp;
        return this;
      }

      /// <summary>
      /// Set the names of the indexes along an axis
      /// </summary>
      /// <param name="names">Names of indexes of the conic variable</param>
      /// <param name="axis">Axis the names belong to</param>
      /// <returns>This object</returns>
      public ConeDomain WithNamesOnAxis(string[] names, int axis)
      {
        if (Indexnames == null)
        {
          // The first call allocates axis+1 slots and fills the given one.
          Indexnames = new string[axis + 1 > 0 ? axis + 1 : 0][];

          string[] t = new string[names.Length];
          for (int i = 0; i < names.Length; i++) t[i] = names[i];
          Indexnames[axis] = t;
        }

        // Later calls grow the array to fit the axis and keep earlier names.
        if (Indexnames.Length < axis + 1)
        {
          string[][] tmp = new string[axis + 1][];

          for (int i = 0, n = Indexnames.Length; i < n; i++)
            tmp[i] = Indexnames[i];
          Indexnames = tmp;
        }

        // Names are copied, so the caller's array can change afterwards.
        string[] a2 = new string[names.Length];
        for (int i = 0; i < names.Length; i++) a2[i] = names[i];
        Indexnames[axis] = a2;
        return this;
      }

      /// <summary>
      /// Update internal variables and check if the is consistent.
      /// </summary>
      private void Finalize_and_validate_inplace(int[] shp)
      {
        // Domsize is recomputed from scratch each time.
        Domsize = 1;

        if (Shape == null)
        {
          if (shp != null)
          {
            // A shape given at finalization is used only if the domain had none.
            Shape = shp;
          }
          else
          {
            throw new DimensionError("Missing domain shape");
          }
        }
        else if (shp != null)
        {
          // If both shapes exist they must be identical.
          if (shp.Length != Shape.Length) throw new DimensionError("Conflicting shape definitions");
          else for (int i = 0, n = shp.Length; i < n; i++)
            {
              if (shp[i] != Shape[i]) throw new DimensionError("Conflicting shape definitions");
            }
        }

        for (int i = 0, n = Shape.Length; i < n; ++i) Domsize *= Shape[i];

        if (Indexnames != null)
        {
          // Names, if any, must cover every axis, though single axes may stay null.
          if (Indexnames.Length != Shape.Length)
            throw new DimensionError("Index names do not match shape");

          for (int i = 0, n = Shape.Length; i < n; ++i)
            if (Indexnames[i] != null && Indexnames[i].Length != Shape[i])
              throw new DimensionError("Index names do not match shape");
        }

        if (!Axisset)
        {
          Axisset = true;
          // The default cone axis is the last axis.
          Axisidx = Shape.Length - 1;
        }
        else if (Axisidx < 0 || Axisidx >= Shape.Length)
        {
          throw new DimensionError("Cone axis is invalid");
        }

        // An offset vector must have one entry per domain element.
        if (Domofs != null && Domofs.Length != Domsize)
        {
          throw new DimensionError("Domain offset does not match shape");
        }

      }

      /// <summary>
      /// Update internal variables and checks if the is consistent.
      /// </summary>
      /// <returns>This object</returns>
      protected internal ConeDomain Finalize_and_validate(int[] shp)
      {
        // Validation runs on a copy, so this builder keeps its unresolved shape and axis. The copy
        // shares arrays with this object.
        ConeDomain cpy = new ConeDomain(this);
        cpy.Finalize_and_validate_inplace(shp);
        return cpy;
      }
    }
  }
}
