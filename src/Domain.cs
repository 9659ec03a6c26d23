/*
 * Defines three domain descriptors: a positive semidefinite domain with two equal-length cone
 * axes, a range domain with per-element lower and upper bounds, and a linear domain with one bound
 * array and a relation key. Each object is set up through constructors and chained methods that
 * change the object in place and return it. No shape-dependent check runs until
 * Finalize_and_validate. That method copies the object, merges a shape supplied by the caller into
 * the copy, derives sizes and throws DimensionError on any inconsistency. Because the validation
 * runs on the copy, the object it was called on keeps its fields unchanged and can be finalized
 * again against another shape.
 */
using System;

namespace evnerel
{
    namespace fusion
    {
        /// <summary>
        /// A domain whose shape has two distinguished cone axes of equal length; the shape may be
        /// fixed now or supplied later at finalization.
        /// </summary>
        public sealed class PSDDomain
        {
            /// <summary>
            /// One entry per axis, each either null (axis unnamed) or an array of names whose
            /// length must equal that axis's dimension.
            /// </summary>
            protected internal string[][] Indexnames;
            /// <summary>
            /// False only when the key-only constructor was used and Axis was never called;
            /// finalization then picks the last two axes.
            /// </summary>
            protected internal bool AxisIsSet;
            /// <summary>
            /// Index into Shape of the second cone axis; must differ from Conedim1 and name an axis
            /// of the same length.
            /// </summary>
            protected internal int Conedim2;
            protected internal int Conedim1;
            protected internal PSDKey Key;
            protected internal int[] Shape;

            /// <summary>
            /// Checks the cone axes at once because the shape is known here. Bounds are tested
            /// before Shape is indexed, so out-of-range axes throw DimensionError rather than an
            /// index exception.
            /// </summary>
            protected internal PSDDomain(PSDKey k, int[] shp, int conedim1, int conedim2)
            {
                AxisIsSet = true;
                Shape = shp;
                Key = k;
                Conedim1 = conedim1;
                Conedim2 = conedim2;
                Indexnames = null;
                
                {
                    // Example: shape {2,5,5} with axes 1 and 2 passes; axes 0 and 1 fail because 2
                    // differs from 5; equal axes fail even when the shape would allow them.
                    if (Shape.Length <= conedim1 || Shape.Length <= conedim2 || conedim1 < 0 || conedim2 < 0 || conedim1 == conedim2 || Shape[conedim1] != Shape[conedim2])
                    {
                        throw new DimensionError("Mismatching shape or cone dimensions");
                    }
                }
            }

            /// <summary>
            /// Defaults the cone axes to the last two. For {3,4,4} that gives axes 1 and 2. A
            /// one-dimensional shape such as {5} gives axis -1 and is rejected by the check in the
            /// main constructor.
            /// </summary>
            protected internal PSDDomain(PSDKey k, int[] shp) : this(k, shp, shp.Length - 2, shp.Length - 1) {}

            /// <summary>
            /// Leaves the shape open; Finalize_and_validate must then receive a non-null shape, and
            /// with AxisIsSet false it chooses the last two axes.
            /// </summary>
            protected internal PSDDomain(PSDKey k)
            {
                Shape = null;
                Key = k;
                Conedim1 = 0;
                Conedim2 = 0;
                AxisIsSet = false;
                Indexnames = null;
            }

            /// <summary>
            /// Copies field references only, so the copy shares the Shape and Indexnames arrays
            /// with the source; finalization reassigns fields and does not write into these arrays.
            /// </summary>
            private PSDDomain(PSDDomain other)
            {
                Shape = other.Shape;
                Key = other.Key;
                Conedim1 = other.Conedim1;
                Conedim2 = other.Conedim2;
                AxisIsSet = other.AxisIsSet;
                Indexnames = other.Indexnames;
            }

            /// <summary>
            /// The fields are assigned before any check, so when this throws, the object is left
            /// holding the rejected axes with AxisIsSet true.
            /// </summary>
            public PSDDomain Axis(int conedim1, int conedim2)
            {
                Conedim1 = conedim1;
                Conedim2 = conedim2;
                AxisIsSet = true;
                
                // With no shape yet, only sign and distinctness can be checked; upper bounds and
                // equal lengths wait for Finalize_and_validate.
                if (Shape == null)
                {
                    if (conedim1 < 0 || conedim2 < 0 || conedim1 == conedim2)
                    {
                        
                        throw new DimensionError("Mismatching shape or cone dimensions");
                    }
                }
                
                if (Shape != null)
                {
                    if (Shape.Length <= conedim1 || Shape.Length <= conedim2 || conedim1 < 0 || conedim2 < 0 || conedim1 == conedim2 || Shape[conedim1] != Shape[conedim2])
                    {
                        throw new DimensionError("Mismatching shape or cone dimensions");
                    }
                }
                return this;
            }

            /// <summary>
            /// Stores a copy of names for one axis, growing Indexnames with null entries as needed.
            /// Lengths are not checked here but against the shape at finalization. A null names
            /// array fails on names.Length, and a negative axis fails on the array index.
            /// </summary>
            public PSDDomain WithNamesOnAxis(string[] names, int axis)
            {
                
                // First call: builds an array of axis+1 null slots and fills the requested one.
                // For axis 2 that is {null, null, names}.
                if (Indexnames == null)
                {
                    Indexnames = new string[System.Math.Max(axis + 1 - 0, 0)][];
                    for (int i = 0; i < axis + 1 - 0; ++i)
                        Indexnames[i] = null;
                    string[] tmp = new string[System.Math.Max(names.Length - 0, 0)];
                                    for (int i = 0; i < names.Length - 0; ++i)
                                        tmp[i] = names[i];
                    Indexnames[axis] = tmp;
                }
                
                // Growth keeps earlier axes. If axes 0..2 exist and axis 4 is requested, a
                // five-slot array gets the old three entries and two nulls.
                if (Indexnames.Length < axis + 1)
                {
                    string[][] tmp = new string[System.Math.Max(axis + 1 - 0, 0)][];
                                    for (int i = 0; i < axis + 1 - 0; ++i)
                                        tmp[i] = null;
                    for (int i = 0, end = Indexnames.Length; i < end; ++i)
                        tmp[i] = Indexnames[i];
                    Indexnames = tmp;
                }
                
                {
                    // The caller's array is copied so that later changes to it do not alter the
                    // stored names; a repeated call for the same axis replaces the previous names.
                    var tmp = new string[System.Math.Max(names.Length - 0, 0)];
                    for (int i = 0; i < names.Length - 0; ++i)
                        tmp[i] = names[i];
                    Indexnames[axis] = tmp;
                }

                return this;
            }

            /// <summary>
            /// Validates and completes this instance (called only on a fresh copy). It merges the
            /// shape, enforces rank at least two, fixes default cone axes, and checks cone lengths
            /// and index names.
            /// </summary>
            private void Finalize_and_validate_inplace(int[] shp)
            {
                
                // A supplied shape fills an open shape. Against a fixed shape it must agree in
                // rank and every dimension, so {3,4,4} against {3,4,5} throws.
                if (shp != null)
                {
                    if (Shape == null)
                    {
                        Shape = shp;
                    }
                    else
                    {
                        
                        if (shp.Length != Shape.Length)
                        {
                            
                            throw new DimensionError("Conflicting shape definitions");
                        }
                        
                        {
                            int numdim_1 = shp.Length;
                            for (int i0 = 0; i0 < numdim_1; ++i0)
                            {
                                
                                if (shp[i0] != Shape[i0])
                                {
                                    
                                    throw new DimensionError("Conflicting shape definitions");
                                }
                            }
                        }
                    }
                }
                
                // Also reached with Shape null when the domain was built without a shape and shp
                // is null; Shape.Length then fails before any DimensionError.
                if (Shape.Length < 2)
                {
                    
                    throw new DimensionError("Positive semidefinite domain must have at least two dimensions");
                }
                
                // Deferred default: for a finalized shape {2,6,6} the cone axes become 1 and 2.
                if (!AxisIsSet)
                {
                    Conedim1 = Shape.Length - 2;
                    Conedim2 = Shape.Length - 1;
                }
                
                // Repeats the bounds check because Axis may have accepted axes before the shape
                // was known, e.g. axes 3 and 4 on a shape that turns out to have rank 3.
                if (Conedim1 < 0 || Conedim1 >= Shape.Length || Conedim2 < 0 || Conedim2 >= Shape.Length || Conedim1 == Conedim2)
                {
                    
                    throw new DimensionError("Invalid cone dimension specification");
                }
                
                if (Shape[Conedim1] != Shape[Conedim2])
                {
                    
                    throw new DimensionError("Cone dimensions must have same size");
                }
                
                // Names must cover every axis exactly: Indexnames length equals the rank, and each
                // non-null entry has as many names as that axis has indices.
                if (Indexnames != null)
                {
                    
                    if (Indexnames.Length != Shape.Length)
                    {
                        
                        throw new DimensionError("Index names do not match the domain shape");
                    }
                    
                    {
                        int numdim_2 = Shape.Length;
                        for (int i1 = 0; i1 < numdim_2; ++i1)
                        {
                            
                            if (Indexnames[i1] != null && Indexnames[i1].Length != Shape[i1])
                            {
                                
                                throw new DimensionError("Index names do not match the domain shape");
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Returns a validated copy and leaves this instance unchanged, so the same builder can
            /// be finalized against different shapes.
            /// </summary>
            protected internal PSDDomain Finalize_and_validate(int[] shp)
            {
                PSDDomain R = new PSDDomain(this);
                R.Finalize_and_validate_inplace(shp);
                return R;
            }
        }

        /// <summary>
        /// A domain given by lower and upper bounds per element, optionally restricted to a
        /// sparsity pattern. A scalable domain takes its shape from finalization.
        /// </summary>
        public class RangeDomain
        {
            /// <summary>
            /// Product of the shape's dimensions, computed in long arithmetic at finalization; zero
            /// until then.
            /// </summary>
            protected internal long Domsize;
            /// <summary>
            /// Number of stored elements after finalization: the sparsity row count when a pattern
            /// exists, else Domsize.
            /// </summary>
            protected internal long Nelements;
            protected internal string[][] Indexnames;
            protected internal bool Cardinal_flag;
            protected internal bool Scalable;
            /// <summary>
            /// Per-element bounds, indexed like the stored elements; length is checked against
            /// Nelements only for non-scalable domains.
            /// </summary>
            protected internal double[] Ub;
            protected internal double[] Lb;
            /// <summary>
            /// One row per stored element, one column per axis, each cell the element's index on
            /// that axis.
            /// </summary>
            protected internal int[, ] Sparsity;
            /// <summary>
            /// Set only by Sparse(); Sparsity is then null and the flag is carried through copies.
            /// </summary>
            protected internal bool Empty;
            protected internal int[] Shape;

            /// <summary>
            /// Delegates with no sparsity pattern; the bound arrays are kept by reference, not
            /// copied.
            /// </summary>
            protected internal RangeDomain(bool scalable, double[] lb, double[] ub, int[] dims) : this(scalable, lb, ub, dims, (int[,]) null, 1) {}

            /// <summary>
            /// Expands scalar bounds into one entry per element of dims. For dims {2,3} that gives
            /// six copies of lb and six of ub. A zero dimension or an empty product below zero
            /// yields empty arrays.
            /// </summary>
            protected internal RangeDomain(bool scalable, double lb, double ub, int[] dims)
            {
                Cardinal_flag = false;
                Shape = dims;
                Sparsity = null;
                Scalable = scalable;
                
                {
                    // The product is an int here, unlike Domsize, and an empty dims array gives 1,
                    // i.e. one bound for a rank-0 shape.
                    int prod = 1;
                    for (int i = 0, end = dims.Length; i < end; ++i)
                        prod *= dims[i];
                    
                    {
                        var tmp = new double[System.Math.Max(prod - 0, 0)];
                        for (int i = 0; i < prod - 0; ++i)
                            tmp[i] = ub;
                        Ub = tmp;
                    }
                    
                    {
                        var tmp = new double[System.Math.Max(prod - 0, 0)];
                        for (int i = 0; i < prod - 0; ++i)
                            tmp[i] = lb;
                        Lb = tmp;
                    }
                }
                
                Empty = false;
                Indexnames = null;
                Domsize = 0L;
                Nelements = 0L;
            }

            protected internal RangeDomain(bool scalable, double[] lb, double[] ub, int[] dims, int[, ] sp) : this(scalable, lb, ub, dims, sp, 1) {}

            /// <summary>
            /// Stores lb, ub, dims and sp by reference, so later changes by the caller show
            /// through.
            /// </summary>
            protected internal RangeDomain(bool scalable, double[] lb, double[] ub, int[] dims, int[, ] sp, int steal)
            {
                Cardinal_flag = false;
                Shape = dims;
                Sparsity = null;
                Scalable = scalable;
                Ub = ub;
                Lb = lb;
                Sparsity = sp;
                Empty = false;
                Indexnames = null;
                Domsize = 0L;
                Nelements = 0L;
            }

            /// <summary>
            /// Shares the shape, bound and sparsity arrays with other. Indexnames gets a new outer
            /// array over the same per-axis name arrays, so adding an axis's names to the copy does
            /// not touch other's array.
            /// </summary>
            protected internal RangeDomain(RangeDomain other)
            {
                Cardinal_flag = other.Cardinal_flag;
                Sparsity = other.Sparsity;
                Scalable = other.Scalable;
                Shape = other.Shape;
                Ub = other.Ub;
                Lb = other.Lb;
                Domsize = other.Domsize;
                Nelements = other.Nelements;
                Empty = other.Empty;
                // Null stays null; otherwise the outer array has other's length and is filled by
                // the loop below.
                Indexnames = (other.Indexnames != null) ? new string[System.Math.Max(other.Indexnames.Length - 0, 0)][] : null;
                if (other.Indexnames != null)
                    for (int i = 0, end = other.Indexnames.Length - 0; i < end; ++i)
                        Indexnames[i] = other.Indexnames[i + 0];
            }

            /// <summary>
            /// Copies the pattern element by element; rows are stored elements and columns are
            /// axes. Column count against rank and entry ranges are checked at finalization.
            /// </summary>
            public virtual RangeDomain Sparse(int[, ] sparsity)
            {
                Sparsity = new int[sparsity.GetLength(0), sparsity.GetLength(1)];
                for (int i = 0; i < sparsity.GetLength(0); ++i)
                    for (int j = 0; j < sparsity.GetLength(1); ++j)
                        Sparsity[i, j] = sparsity[i, j];
                
                return this;
            }

            /// <summary>
            /// One-column form for one-dimensional domains: {0,3,7} becomes rows {0},{3},{7}.
            /// </summary>
            public virtual RangeDomain Sparse(int[] sparsity)
            {
                Sparsity = new int[sparsity.Length, 1];
                for (int i = 0, end = sparsity.Length; i < end; ++i)
                    Sparsity[i, 0] = sparsity[i];
                
                return this;
            }

            /// <summary>
            /// Marks the domain as empty and drops any pattern set earlier.
            /// </summary>
            public virtual RangeDomain Sparse()
            {
                Empty = true;
                Sparsity = null;
                return this;
            }

            /// <summary>
            /// Only sets Cardinal_flag; copies and finalization carry it through unchanged.
            /// </summary>
            public virtual RangeDomain Integral()
            {
                Cardinal_flag = true;
                return this;
            }

            /// <summary>
            /// Replaces the shape without validation; for a non-scalable domain it must later agree
            /// with any shape passed to Finalize_and_validate.
            /// </summary>
            public virtual RangeDomain WithShape(int dim0, int dim1, int dim2)
            {
                Shape = (new[]{dim0, dim1, dim2});
                return this;
            }

            public virtual RangeDomain WithShape(int dim0, int dim1)
            {
                Shape = (new[]{dim0, dim1});
                return this;
            }

            public virtual RangeDomain WithShape(int dim0)
            {
                Shape = (new[]{dim0});
                return this;
            }

            /// <summary>
            /// Keeps the caller's array by reference.
            /// </summary>
            public virtual RangeDomain WithShape(int[] shp)
            {
                Shape = shp;
                return this;
            }

            /// <summary>
            /// Same behaviour as the PSD domain's version: grow with null slots, store a copy of
            /// names, and check lengths only at finalization.
            /// </summary>
            public virtual RangeDomain WithNamesOnAxis(string[] names, int axis)
            {
                
                if (Indexnames == null)
                {
                    Indexnames = new string[System.Math.Max(axis + 1 - 0, 0)][];
                    for (int i = 0; i < axis + 1 - 0; ++i)
                        Indexnames[i] = null;
                    string[] tmp = new string[System.Math.Max(names.Length - 0, 0)];
                                    for (int i = 0; i < names.Length - 0; ++i)
                                        tmp[i] = names[i];
                    Indexnames[axis] = tmp;
                }
                
                if (Indexnames.Length < axis + 1)
                {
                    string[][] tmp = new string[System.Math.Max(axis + 1 - 0, 0)][];
                                    for (int i = 0; i < axis + 1 - 0; ++i)
                                        tmp[i] = null;
                    for (int i = 0, end = Indexnames.Length; i < end; ++i)
                        tmp[i] = Indexnames[i];
                    Indexnames = tmp;
                }
                
                {
                    var tmp = new string[System.Math.Max(names.Length - 0, 0)];
                    for (int i = 0; i < names.Length - 0; ++i)
                        tmp[i] = names[i];
                    Indexnames[axis] = tmp;
                }

                return this;
            }

            /// <summary>
            /// A scalable domain accepts any shape; otherwise rank and every dimension must match
            /// exactly, so {2,3} matches {2,3} but not {3,2} or {2,3,1}.
            /// </summary>
            protected internal virtual bool Match_shape(int[] shp)
            {
                if (Scalable)
                    return true;
                else
                {
                    if (Shape.Length != shp.Length)
                        return false;
                    for (int i = 0, end = Shape.Length; i < end; ++i)
                        if (Shape[i] != shp[i])
                            return false;
                    
                    return true;
                }
            }

            /// <summary>
            /// Fixes the shape, computes Domsize and Nelements, and checks names, sparsity entries
            /// and bound lengths, throwing DimensionError on the first mismatch.
            /// </summary>
            private void Finalize_and_validate_inplace(int[] shp)
            {
                
                // Starts at 1 so that a rank-0 shape gives size 1.
                Domsize = 1;
                
                // A scalable domain takes its shape from shp and ignores any shape set earlier.
                // With no shp it becomes rank 0 and Domsize stays 1.
                if (Scalable)
                {
                    
                    if (shp != null)
                    {
                        Shape = shp;
                    }
                    else
                    {
                        Shape = new int[0];
                    }
                    
                    for (int i = 0, end = Shape.Length; i < end; ++i)
                        Domsize *= Shape[i];
                }
                else
                {
                    
                    // A fixed shape must agree exactly with any supplied one; with shp null the
                    // stored Shape is used as is.
                    if (shp != null)
                    {
                        
                        if (shp.Length != Shape.Length)
                        {
                            
                            throw new DimensionError("Conflicting shape definitions");
                        }
                        
                        for (int i = 0, end = shp.Length; i < end; ++i)
                        {
                            
                            if (shp[i] != Shape[i])
                            {
                                
                                throw new DimensionError("Conflicting shape definitions");
                            }
                        }
                    }
                    
                    // Example: shape {4,5} gives Domsize 20.
                    for (int i = 0, end = Shape.Length; i < end; ++i)
                        Domsize *= Shape[i];
                }
                
                // Unlike the linear domain, names must have exactly one entry per axis; a shorter
                // array is rejected rather than padded.
                if (Indexnames != null)
                {
                    
                    if (Indexnames.Length != Shape.Length)
                    {
                        
                        throw new DimensionError("Index names do not match shape");
                    }
                    
                    {
                        int numdim_2 = Shape.Length;
                        for (int i0 = 0; i0 < numdim_2; ++i0)
                        {
                            
                            if (Indexnames[i0] != null && Indexnames[i0].Length != Shape[i0])
                            {
                                
                                throw new DimensionError("Index names do not match shape");
                            }
                        }
                    }
                }
                
                // Example: shape {4,5} with a 3x2 pattern gives Nelements 3. Every row must
                // satisfy 0 <= row[0] < 4 and 0 <= row[1] < 5, and a non-scalable domain needs Lb
                // and Ub of length 3.
                if (Sparsity != null)
                {
                    
                    Nelements = Sparsity.GetLength(0);
                    
                    {
                        if (!(Shape.Length == Sparsity.GetLength(1)))
                        {
                            
                            throw new DimensionError("Mismatching shape and sparsity pattern");
                        }
                    }
                    
                    {
                        // Sparsity has long-typed indices here because Nelements is long; the rank
                        // check above guarantees Shape[i1] exists for each column.
                        for (long i0 = 0L, end1 = Nelements; i0 < end1; ++i0)
                        {
                            int numdim_4 = Sparsity.GetLength(1);
                            for (int i1 = 0; i1 < numdim_4; ++i1)
                            {
                                
                                if (Sparsity[i0, i1] < 0 || Sparsity[i0, i1] >= Shape[i1])
                                {
                                    
                                    throw new DimensionError("Sparsity pattern entry is out of bounds");
                                }
                            }
                        }
                    }
                    
                    // Scalable domains skip the bound length checks because their bounds are not
                    // tied to the shape known at construction.
                    if (!(Scalable) && Lb != null && !(Lb.Length == Nelements))
                    {
                        
                        throw new DimensionError("Sparsity pattern does not match bound");
                    }
                    
                    if (!(Scalable) && Ub != null && !(Ub.Length == Nelements))
                    {
                        
                        throw new DimensionError("Sparsity pattern does not match bound");
                    }
                }
                else
                {
                    
                    // Dense case: every position of the shape is an element, so bounds for a
                    // non-scalable {4,5} domain need 20 entries.
                    Nelements = Domsize;
                    
                    if (Lb != null && !(Scalable || Lb.Length == Nelements))
                    {
                        
                        throw new DimensionError("Domain bound does not match shape");
                    }
                    
                    if (Ub != null && !(Scalable || Ub.Length == Nelements))
                    {
                        
                        throw new DimensionError("Domain bound does not match shape");
                    }
                }
            }

            /// <summary>
            /// Returns a validated copy; this instance keeps its unfinalized state.
            /// </summary>
            protected internal virtual RangeDomain Finalize_and_validate(int[] shp)
            {
                RangeDomain R = new RangeDomain(this);
                R.Finalize_and_validate_inplace(shp);
                return R;
            }
        }

        /// <summary>
        /// A domain tied to a relation key with one bound array, optionally sparse. It accepts
        /// index names covering fewer axes than the shape.
        /// </summary>
        public class LinearDomain
        {
            protected internal long Nelements;
            protected internal long Domsize;
            protected internal string[][] Indexnames;
            protected internal bool Empty;
            protected internal bool Scalable;
            protected internal int[, ] Sparsity;
            protected internal bool Cardinal_flag;
            protected internal RelationKey Key;
            /// <summary>
            /// Bound values, one per stored element for non-scalable domains; length is checked at
            /// finalization.
            /// </summary>
            protected internal double[] Bnd;
            protected internal int[] Shape;

            /// <summary>
            /// Delegates with no sparsity pattern; rhs and dims are stored by reference.
            /// </summary>
            protected internal LinearDomain(RelationKey k, bool scalable, double[] rhs, int[] dims) : this(k, scalable, rhs, dims, (int[,]) null, 1) {}

            /// <summary>
            /// All arrays are kept by reference, and Empty starts false.
            /// </summary>
            protected internal LinearDomain(RelationKey k, bool scalable, double[] rhs, int[] dims, int[, ] sp, int steal)
            {
                Scalable = scalable;
                Shape = dims;
                Key = k;
                Bnd = rhs;
                Sparsity = sp;
                Cardinal_flag = false;
                Empty = false;
                Indexnames = null;
                Domsize = 0L;
                Nelements = 0L;
            }

            /// <summary>
            /// Copies every field by reference, including Indexnames. Finalization replaces that
            /// array rather than writing into it when it pads the names.
            /// </summary>
            protected internal LinearDomain(LinearDomain other)
            {
                Scalable = other.Scalable;
                Nelements = other.Nelements;
                Domsize = other.Domsize;
                Shape = other.Shape;
                Key = other.Key;
                Bnd = other.Bnd;
                Sparsity = other.Sparsity;
                Cardinal_flag = other.Cardinal_flag;
                Empty = other.Empty;
                Indexnames = other.Indexnames;
            }

            /// <summary>
            /// Copies the pattern and clears Empty, undoing an earlier Sparse() call.
            /// </summary>
            public virtual LinearDomain Sparse(int[, ] sparsity)
            {
                Sparsity = new int[sparsity.GetLength(0), sparsity.GetLength(1)];
                Empty = false;
                for (int i = 0; i < sparsity.GetLength(0); ++i)
                    for (int j = 0; j < sparsity.GetLength(1); ++j)
                        Sparsity[i, j] = sparsity[i, j];
                
                return this;
            }

            public virtual LinearDomain Sparse(int[] sparsity)
            {
                Sparsity = new int[sparsity.Length, 1];
                Empty = false;
                for (int i = 0, end = sparsity.Length; i < end; ++i)
                    Sparsity[i, 0] = sparsity[i];
                
                return this;
            }

            /// <summary>
            /// Marks the domain as empty and drops any pattern.
            /// </summary>
            public virtual LinearDomain Sparse()
            {
                Empty = true;
                Sparsity = null;
                return this;
            }

            public virtual LinearDomain Integral()
            {
                Cardinal_flag = true;
                return this;
            }

            public virtual LinearDomain WithShape(int dim0, int dim1, int dim2)
            {
                Shape = (new[]{dim0, dim1, dim2});
                return this;
            }

            public virtual LinearDomain WithShape(int dim0, int dim1)
            {
                Shape = (new[]{dim0, dim1});
                return this;
            }

            public virtual LinearDomain WithShape(int dim0)
            {
                Shape = (new[]{dim0});
                return this;
            }

            public virtual LinearDomain WithShape(int[] shp)
            {
                Shape = shp;
                return this;
            }

            /// <summary>
            /// Same grow-and-copy behaviour as the other domains; lengths are checked only at
            /// finalization.
            /// </summary>
            public virtual LinearDomain WithNamesOnAxis(string[] names, int axis)
            {
                
                if (Indexnames == null)
                {
                    Indexnames = new string[System.Math.Max(axis + 1 - 0, 0)][];
                    for (int i = 0; i < axis + 1 - 0; ++i)
                        Indexnames[i] = null;
                    string[] tmp = new string[System.Math.Max(names.Length - 0, 0)];
                                    for (int i = 0; i < names.Length - 0; ++i)
                                        tmp[i] = names[i];
                    Indexnames[axis] = tmp;
                }
                
                if (Indexnames.Length < axis + 1)
                {
                    string[][] tmp = new string[System.Math.Max(axis + 1 - 0, 0)][];
                                    for (int i = 0; i < axis + 1 - 0; ++i)
                                        tmp[i] = null;
                    for (int i = 0, end = Indexnames.Length; i < end; ++i)
                        tmp[i] = Indexnames[i];
                    Indexnames = tmp;
                }
                
                {
                    var tmp = new string[System.Math.Max(names.Length - 0, 0)];
                    for (int i = 0; i < names.Length - 0; ++i)
                        tmp[i] = names[i];
                    Indexnames[axis] = tmp;
                }

                return this;
            }

            /// <summary>
            /// A scalable domain accepts any shape; otherwise both rank and every dimension of
            /// the stored shape must match.
            /// </summary>
            protected internal virtual bool Match_shape(int[] shp)
            {
                // The rank test runs first so that the loop never indexes Shape beyond its length.
                if (!(Scalable) && Shape.Length != shp.Length)
                    return false;
                if (!(Scalable))
                    for (int i = 0, end = shp.Length; i < end; ++i)
                        if (shp[i] != Shape[i])
                            return false;
                return true;
            }

            /// <summary>
            /// Fixes the shape, checks and pads index names, computes Domsize and Nelements, and
            /// checks sparsity and bound lengths.
            /// </summary>
            private void Finalize_and_validate_inplace(int[] shp)
            {
                
                if (Scalable)
                {
                    
                    // A scalable domain keeps a shape already given by the constructor or
                    // WithShape, and takes shp only when none exists.
                    if (Shape == null)
                    {
                        
                        // A pattern's columns must match a known rank, so a scalable sparse domain
                        // with neither a stored nor a supplied shape is rejected before it could
                        // default to rank 0.
                        if (Sparsity != null && shp == null)
                        {
                            
                            throw new DimensionError("Sparse domain requires a fixed shape");
                        }
                        
                        if (shp != null)
                        {
                            Shape = shp;
                        }
                        else
                        {
                            Shape = new int[0];
                        }
                    }
                }
                else
                {
                    
                    // A fixed shape must agree exactly with any supplied one; with shp null the
                    // stored Shape is used, which must then be non-null.
                    if (shp != null)
                    {
                        
                        if (shp.Length != Shape.Length)
                        {
                            
                            throw new DimensionError("Conflicting shape definitions");
                        }
                        
                        for (int i = 0, end = shp.Length; i < end; ++i)
                        {
                            
                            if (shp[i] != Shape[i])
                            {
                                
                                throw new DimensionError("Conflicting shape definitions");
                            }
                        }
                    }
                }
                
                // Names may cover fewer axes than the shape but not more. Each named axis must
                // list one name per index.
                if (Indexnames != null)
                {
                    
                    if (Indexnames.Length > Shape.Length)
                    {
                        
                        throw new DimensionError("Index names do not match shape");
                    }
                    
                    for (int i = 0, end = Indexnames.Length; i < end; ++i)
                    {
                        
                        if (Indexnames[i] != null && Indexnames[i].Length != Shape[i])
                        {
                            
                            throw new DimensionError("Index names do not match shape");
                        }
                    }
                    
                    // Pads with nulls to the full rank. Example: shape {3,4,2} with names for axes
                    // 0 and 1 becomes a three-entry array whose last slot is null.
                    if (Indexnames.Length < Shape.Length)
                    {
                        string[][] tmp2 = new string[Shape.Length][];
                        for (int i = 0, end = Indexnames.Length; i < end; ++i)
                            tmp2[i] = Indexnames[i];
                        Indexnames = tmp2;
                    }
                }
                
                // Computed after the shape is settled; a rank-0 shape gives 1.
                Domsize = 1;
                {
                    for (int i = 0, end = Shape.Length; i < end; ++i)
                        Domsize *= Shape[i];
                }
                
                // Same rules as the range domain: rows are elements, columns must equal the rank,
                // entries lie within each axis. Only non-scalable domains check Bnd length.
                if (Sparsity != null)
                {
                    
                    Nelements = Sparsity.GetLength(0);
                    
                    {
                        if (!(Shape.Length == Sparsity.GetLength(1)))
                        {
                            
                            throw new DimensionError("Mismatching shape and sparsity pattern");
                        }
                    }
                    
                    {
                        for (long i0 = 0L, end1 = Nelements; i0 < end1; ++i0)
                        {
                            int numdim_6 = Sparsity.GetLength(1);
                            for (int i1 = 0; i1 < numdim_6; ++i1)
                            {
                                
                                if (Sparsity[i0, i1] < 0 || Sparsity[i0, i1] >= Shape[i1])
                                {
                                    
                                    throw new DimensionError("Sparsity pattern entry is out of bounds");
                                }
                            }
                        }
                    }
                    
                    if (!(Scalable) && Bnd != null && !(Bnd.Length == Nelements))
                    {
                        
                        throw new DimensionError("Sparsity pattern does not match bound");
                    }
                }
                else
                {
                    
                    Nelements = Domsize;
                    
                    // Dense case: a non-scalable domain of shape {2,3} needs six bound values,
                    // while a scalable one accepts any length.
                    if (Bnd != null && !(Scalable || Bnd.Length == Nelements))
                    {
                        
                        throw new DimensionError("Domain bound does not match shape");
                    }
                }
            }

            /// <summary>
            /// Returns a validated copy; this instance and the arrays it shares with the copy are
            /// left unchanged.
            /// </summary>
            protected internal virtual LinearDomain Finalize_and_validate(int[] shp)
            {
                LinearDomain R = new LinearDomain(this);
                R.Finalize_and_validate_inplace(shp);
                return R;
            }
        }
    }
}
