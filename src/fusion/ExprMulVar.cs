/*
 * Builds the product of a constant sparse matrix M, held as row-major sorted triplets, with a
 * variable X, either M*X or X*M depending on Left. Construction checks that the shapes agree and
 * that the triplets are in range and strictly sorted. Eval dispatches to Eval_left or Eval_right.
 * Each reads the position and variable index of every instantiated entry of X, merges them against
 * M's nonzeros, and writes one output element per nonempty result position; each term pairs a
 * variable of X with a coefficient of M. Eval_right borrows scratch from ws and Eval_left from xs,
 * and each gives it back before returning.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion {
 /// <summary>
 /// <para> Expression representing multiplication of a variable by a constant matrix.</para>
 /// </summary>
  public class ExprMulVar : BaseExpression
  {
    /// <summary>
    /// True selects M*X and false selects X*M; the flag fixes both the result shape and the
    /// evaluation path.
    /// </summary>
    private /*final*/ bool Left;
    private /*final*/ Variable X;
    private /*final*/ double[] Mcof;
    private /*final*/ int[] Msubj;
    private /*final*/ int[] Msubi;
    private /*final*/ int Mdimj;
    private /*final*/ int Mdimi;

    /// <summary>
    /// <para>Construct an expression representing multiplication <c>(left  == True) ? M*X : X*M</c>.</para>
    /// </summary>
    /// <param name="left">  When True the matrix <c>M</c> is on the left side of <c>X</c> (<c>M*X</c>), when False <c>X</c> is on the left (<c>X*M</c>). </param>
    /// <param name="mdimi"> The <c>i</c> dimension of the matrix. </param>
    /// <param name="mdimj"> The <c>j</c> dimension of the matrix.</param>
    /// <param name="msubi">  i-indexes of the matrix non-zeros. </param>
    /// <param name="msubj">  j-indexes of the matrix non-zeros. </param>
    /// <param name="mcof">   matrix non-zero values. </param>
    /// <param name="x">  The variable to multiply. </param>
    public ExprMulVar(bool left, int mdimi, int mdimj, int[] msubi, int[] msubj, double[] mcof, Variable x)
      : this(left, mdimi, mdimj, msubi, msubj, mcof, x, 1)
    {
      // X must be a matrix. For M*X its row count must equal M's column count; for X*M its column
      // count must equal M's row count, so a 4-by-3 X needs a 3-by-k M.
      int[] xshape = x.GetShape();
      if (xshape.Length != 2)
        throw new DimensionError("Mismatching operand dimensions");

      if (left && (xshape[0] != mdimj))
        throw new DimensionError("Mismatching operand dimensions");
      if ((!left) && (xshape[1] != mdimi))
        throw new DimensionError("Mismatching operand dimensions");

      if (msubi.Length != msubj.Length || msubi.Length != mcof.Length)
        throw new LengthError("Mismatching matrix data lengths");
      // Validation runs after the unchecked constructor has stored the data, so bad data throws
      // before the object is returned.
      this.Validate(mdimi, mdimj, msubi, msubj, mcof);
    }

    /// <summary>
    /// Skips all checks; the base class receives the result shape from Resshape.
    /// </summary>
    protected internal ExprMulVar(bool left, int mdimi, int mdimj, int[] msubi, int[] msubj, double[] mcof, Variable x, int unchecked_)
          : base(x.GetModel(), Resshape(mdimi, mdimj, x.GetShape(), left))
    {
      this.Left = left; this.X = x;
      this.Mdimi = mdimi; this.Mdimj = mdimj;
      this.Msubi = evnerel.fusion.Utils.Tools.Arraycopy(msubi);
      this.Msubj = evnerel.fusion.Utils.Tools.Arraycopy(msubj);
      this.Mcof = evnerel.fusion.Utils.Tools.Arraycopy(mcof);
    }


    public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
    {
      if (Left)
        this.Eval_left(rs, ws, xs, cache_eval);
      else
        this.Eval_right(rs, ws, xs, cache_eval);
    }

    public virtual void Eval_right(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
    {
      // The workspace tops are saved here and restored at the end, which releases everything taken
      // from ws below in one step.
      int Mpi32 = ws.Pi32;
      int Mpi64 = ws.Pi64;

      int numinst = this.X.NumInst();
      // For each instance of X, Mrowi receives its row-major position in X's shape and Mrowj its
      // variable index.
      int Mrowj = ws.Alloci64(numinst);
      int Mrowi = ws.Alloci64(numinst);
      int Bsubi = ws.Alloci32(numinst);
      int Bind = ws.Alloci32(numinst);
      int[] xshape = this.X.GetShape(); int nd = xshape.Length;
      int xdim0 = xshape[0]; int xdim1 = xshape[1];
      int xd1 = xshape[1]; int xd0 = xshape[0];
      int Bbeg = ws.Alloci32(xd0 + 1);
      int nM = this.Msubi.Length;
      int[] Msi = this.Msubi; int[] Msj = this.Msubj; double[] Mcof = this.Mcof; int mdimi = this.Mdimi; int mdimj = this.Mdimj;
      // This uses integer division. With in-range, duplicate-free triplets nM cannot exceed
      // mdimi*mdimj, so the test holds only when M stores every entry. In that case
      // Mcof[l*mdimj+j] is M(l,j).
      bool simple = nM / mdimi == mdimj;

      // M_pid is a column-wise permutation of M's nonzeros and M_hbeg holds the column start
      // offsets; both are filled only on the non-dense path.
      int M_pid = ws.Alloci32(nM);
      int M_hbeg = ws.Alloci32(this.Mdimj + 1);
      int[] I32 = ws.I32;
      long[] I64 = ws.I64;

      int nelem = 0; int nnz = 0;
      X.Inst(Mrowi, I64, Mrowj, I64);

      if (simple)
      {
        // Counts distinct rows of X that hold an instance, relying on Mrowi being ascending.
        // Positions 0,1,3 in a 2-by-2 X lie in rows 0,0,1, so subnz is 2.
        int subnz = 0;
        if (numinst > 0)
        {
          subnz = 1;
          if (xd0 > 1)
          {
            if (xd1 == 1)
            {
              for (int r = 1, _end = numinst; r < _end; ++r)
                if (I64[(int)(Mrowi + r)] > I64[(int)(Mrowi + r - 1)])
                  ++subnz;
            }
            else
            {
              for (int r = 1, _end = numinst; r < _end; ++r)
                if (I64[(int)(Mrowi + r)] / xd1 > I64[(int)(Mrowi + r - 1)] / xd1)
                  ++subnz;
            }
          }
        }
        // There is one output element per (nonempty row of X, column of M). Each instance
        // contributes one term to each of the mdimj elements of its row.
        nnz = subnz * mdimj;
        nelem = numinst * mdimj;

        // The output is sparse only when some row of X has no instances, because a dense M leaves
        // no other gaps.
        bool sp = subnz < xd0;
        rs.Alloc_expr(2, nnz, nelem, sp);
        int rptr = rs.Ptr_base;
        int rshape = rs.Shape_base;
        int rsubj = rs.Nidxs_base;
        // In dense form the sparsity writes below go to a temporary slot on rs, which is popped
        // afterwards.
        int rsp = sp ? rs.Sp_base : rs.Alloci64(nnz);
        int rcof = rs.Cof_base;

        int[] I32out = rs.I32;
        long[] I64out = rs.I64;
        double[] F64out = rs.F64;

        // pick entries numinst in groups defined by: Mrowi[i].i = k
        // The number of groups equals the first dimension.
        I32out[rshape] = xd0; I32out[rshape + 1] = mdimj;

        int subi = 0;
        int subnzpos = 0;
        I32out[rptr + (0)] = 0;
        for (int unzero = 0; unzero < numinst; )
        {
          int unstart = unzero++;
          // Advances unzero past every instance in the same row k as unstart, so the instances of
          // one row must be contiguous.
          for (; unzero < numinst && I64[(int)(Mrowi) + unzero] / xd1 == I64[(int)(Mrowi) + unstart] / xd1; ++unzero)
          { }
          long k = I64[(int)(Mrowi) + unstart] / xd1;

          // Element (k,dimj) sums x(k,l)*M(l,dimj) over the instantiated columns l of row k. If
          // row 0 has instances at columns 0 and 1, each element (0,dimj) gets two terms.
          for (int dimj = 0; dimj < mdimj; ++dimj)
          {
            for (int j = unstart; j < unzero; ++j)
            {
              long l = I64[(int)(Mrowi) + j] % xd1;

              // Fill row i in chunk i with the variables nonzero
              // v[unzero] is in masked position, 
              I64out[(int)(rsubj + subnzpos)] = I64[(int)(Mrowj) + j];
              F64out[(int)(rcof + subnzpos)] = Mcof[(int)(l * mdimj + dimj)];
              ++subnzpos;
            }

            I32out[(int)(rptr + subi + 1)] = subnzpos;
            // The sparsity index is the row-major output position k*mdimj+dimj.
            I64out[(int)(rsp + subi)] = k * mdimj + dimj;
            ++subi;
          }
        }
        if (!sp) rs.Popi64(nnz);
      }
      else
      {
        // Builds M_pid, the indexes of M's nonzeros grouped by column, with column j's run at
        // M_hbeg[j]..M_hbeg[j+1]. A single column needs no reordering.
        if (mdimj == 1)
        {
          for (int i = 0, _end = nM; i < _end; ++i)
            I32[(int)(M_pid + i)] = i;
          I32[(int)(M_hbeg) + 0] = 0;
          I32[(int)(M_hbeg) + 1] = nM;
        }
        else
        {
          I32[(int)(M_hbeg) + 0] = 0;
          for (int i = 0, _end = mdimj + 1; i < _end; ++i)
            I32[(int)(M_hbeg + i)] = 0;
          // This is a counting sort: count per column, take prefix sums, then scatter stably while
          // advancing each start. Entries within a column therefore stay in ascending row order,
          // which the merges below depend on.
          for (int j = 0, _end = nM; j < _end; ++j)
            I32[(int)(M_hbeg) + (int)(Msj[j] + 1)]++;
          for (int j = 0, _end = Mdimj; j < _end; ++j)
            I32[(int)(M_hbeg) + j + 1] += I32[(int)(M_hbeg) + j];
          for (int r = 0, _end = nM; r < _end; ++r)
          {
            I32[(int)(M_pid) + I32[(int)(M_hbeg) + Msj[r]]] = r;
            I32[(int)(M_hbeg) + Msj[r]]++;
          }
          // The scatter leaves each M_hbeg[j] at the start of column j+1. Shifting one slot right
          // and zeroing slot 0 restores the column starts.
          for (int i = 0, _end = mdimj; i < _end; ++i)
            I32[(int)(M_hbeg) + mdimj - i] = I32[(int)(M_hbeg) + mdimj - i - 1];
          I32[(int)(M_hbeg) + 0] = 0;
        }

        // This branch treats all of X as instantiated in row-major order and reads X(i,k) at
        // position i*xd1+k.
        if ((numinst / xd0) == xd1)
        {
          // The input rows are complete, so we can easily compute
          // the sizes
          int subnz = 0;

          {
            // subnz counts the columns of M that have at least one nonzero, by scanning runs of
            // equal column in M_pid order.
            int s = 0;
            while (s < nM)
            {
              ++s;
              for (; s < nM && Msj[I32[(int)(M_pid + s - 1)]] == Msj[I32[(int)(M_pid + s)]]; ++s)
              { };
              ++subnz;
            }
          }

          nnz = subnz * xd0;
          nelem = nM * xd0;

          // The output is sparse when some column of M is empty, since such a column produces no
          // element in any row.
          bool sp = subnz < mdimj;
          rs.Alloc_expr(2, nnz, nelem, sp);
          int rptr = rs.Ptr_base;
          int rshape = rs.Shape_base;
          int rsubj = rs.Nidxs_base;
          int rsp = sp ? rs.Sp_base : rs.Alloci64(nnz);
          int rcof = rs.Cof_base;
          rs.I32[rshape + 0] = xd0;
          rs.I32[rshape + 1] = mdimj;

          int[] I32out = rs.I32;
          long[] I64out = rs.I64;
          double[] F64out = rs.F64;

          {
            int rit = 0;
            int rnzit = 0;

            I32out[rptr + 0] = 0;
            // Element (i,j) gets one term x(i,k)*M(k,j) per nonzero M(k,j) in column j. If column
            // j holds rows 0 and 2, the element gets terms for X(i,0) and X(i,2).
            for (int i = 0; i < xd0; ++i)
            {
              {
                int s = 0;
                while (s < nM)
                {
                  int sbeg = s++;
                  for (; s < nM && Msj[I32[(int)(M_pid + sbeg)]] == Msj[I32[(int)(M_pid + s)]]; ++s)
                  {
                  }
                  int j = Msj[I32[M_pid + sbeg]];

                  for (int r = sbeg; r != s; ++r)
                  {
                    int k = Msi[I32[(int)(M_pid) + r]];
                    I64out[(int)(rsubj + rnzit)] = I64[(int)(Mrowj) + i * xd1 + k];
                    F64out[(int)(rcof + rnzit)] = Mcof[I32[(int)(M_pid) + r]];
                    ++rnzit;
                  }

                  // The sparsity index is the row-major output position i*mdimj+j.
                  I64out[(int)(rsp) + (int)(rit)] = i * mdimj + j;
                  I32out[(int)(rptr) + (int)(rit + 1)] = rnzit;
                  ++rit;
                }
              }
            }
          }
          if (!sp) rs.Popi64(nnz);
        }
        else
        {
          // The input rows are not guaranteed complete,
          // so we detect the non-empty ones.

          for (int i = 0; i < xd0 + 1; ++i)
            I32[(int)(Bbeg) + i] = 0;

          if (nd == 1)
          {
            for (int i = 0; i < numinst; ++i)
              I32[(int)(Bsubi) + i] = 0;
            for (int i = 0; i < numinst; ++i)
              I32[(int)(Bind) + i] = (int)I64[(int)(Mrowi) + i];
            I32[(int)(Bbeg) + 0] = 0;
            I32[(int)(Bbeg) + 1] = numinst;
          }
          else
          {
            // Bsubi and Bind receive each instance's row and column in X, and Bbeg receives the
            // row starts by counting. Instances are not permuted, so each row's instances must
            // already be contiguous and in ascending column order.
            for (int i = 0; i < numinst; ++i)
            {
              I32[(int)(Bsubi) + i] = (int)(I64[(int)(Mrowi) + i] / this.X.GetShape()[1]);
            }
            for (int i = 0; i < numinst; ++i)
            {
              I32[(int)(Bind) + i] = (int)(I64[(int)(Mrowi) + i] % this.X.GetShape()[1]);
            }
            I32[(int)(Bbeg) + 0] = 0;
            for (int i = 0; i < numinst; ++i)
            {
              ++I32[(int)(Bbeg) + (int)(I32[Bsubi + i] + 1)];
            }
            for (int i = 0; i < xd0; ++i)
              I32[(int)(Bbeg) + i + 1] += I32[(int)(Bbeg) + i];
          }

          // For each row R (fixed i) we now split the matrix
          // into bands, one for each j
          for (int i = 0; i < xd0; ++i)
          {
            for (int j = 0; j < this.Mdimj; ++j)
            {
              // Find entries in R & column j
              // in a sparse masked fashion
              int subnz = 0;

              // Runs a sorted merge of row i's instantiated columns (Bind) against the nonzero
              // rows of M's column j; each match is one term. This pass only counts, so the output
              // can be allocated before it is filled.
              int i1 = I32[(int)(Bbeg) + i + 1];
              int j1 = I32[(int)(M_hbeg) + j + 1];
              int i0 = I32[(int)(Bbeg) + i];
              int j0 = I32[(int)(M_hbeg) + j];

              while (j0 < j1 && i0 < i1)
              {
                if (Msi[I32[M_pid + j0]] < I32[(int)(Bind) + i0]) ++j0;
                else if (Msi[I32[M_pid + j0]] > I32[(int)(Bind) + i0]) ++i0;
                else { ++subnz; ++j0; ++i0; }
              }


              if (subnz > 0)
              {
                nnz += subnz;
                ++nelem;
              }
            }
          }

          // The output is sparse unless every (i,j) pair had at least one match.
          bool sp = nelem < (xd0 * Mdimj);
          rs.Alloc_expr(2, nelem, nnz, sp);
          int rptr = rs.Ptr_base;
          int rshape = rs.Shape_base;
          int rsubj = rs.Nidxs_base;
          int rsp = rs.Sp_base;
          int rcof = rs.Cof_base;
          rs.I32[rshape + 0] = xd0;
          rs.I32[rshape + 1] = Mdimj;

          int[] I32out = rs.I32;
          long[] I64out = rs.I64;
          double[] F64out = rs.F64;

          int Rind = 0;
          int ptrrow = 0;
          int subptrm = 0;

          I32out[(int)(rptr) + 0] = 0;

          for (int i = 0; i < xd0; ++i)
          {
            for (int j = 0; j < this.Mdimj; ++j)
            {
              // Find entries in R & column j
              // in a sparse masked fashion
              int subnz = 0;

              int i1 = I32[Bbeg + i + 1];
              int j1 = I32[M_hbeg + j + 1];
              int i0 = I32[Bbeg + i];
              int j0 = I32[M_hbeg + j];

              // Repeats the merge of the counting pass, now writing the variable of X(i,k) and the
              // coefficient M(k,j) for each match.
              while (j0 < j1 && i0 < i1)
              {
                if (Msi[I32[M_pid + j0]] < I32[(int)(Bind) + i0]) ++j0;
                else if (Msi[I32[M_pid + j0]] > I32[(int)(Bind) + i0]) ++i0;
                else
                {
                  I64out[(int)(rsubj) + (int)(subptrm)] = I64[(int)(Mrowj) + i0];
                  F64out[(int)(rcof) + (int)(subptrm)] = Mcof[I32[M_pid + j0]];

                  ++subnz;
                  ++subptrm;
                  ++j0;
                  ++i0;
                }
              }

              // Add this entry to the structure if non-zero
              if (subnz > 0)
              {
                // ptrrow walks every (i,j) as i*Mdimj+j, while Rind counts only the elements
                // actually stored.
                I32out[(int)(rptr) + 1 + Rind] = subptrm;
                if (sp)
                  I64out[(int)(rsp + Rind)] = ptrrow;
                ++Rind; // Mind the Rind's count! Zero elements are not stored in the sparse form...
              }
              ++ptrrow;
            }
          }
        }
      }

      // reset workspace
      ws.Pi32 = Mpi32;
      ws.Pi64 = Mpi64;
    }

    public virtual void Eval_left(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
    {
      int numinst = this.X.NumInst();
      int[] xshape = this.X.GetShape(); int nd = xshape.Length;
      int xdim0 = xshape[0]; int xdim1 = nd == 1 ? 1 : xshape[1];

      // Scratch comes from xs and is released by xs.Clear() at the end. For a vector X, xdim1 is
      // taken as 1.
      int Mrowj = xs.Alloci64(numinst);
      int Mrowi = xs.Alloci64(numinst);
      int Bsubi = xs.Alloci32(numinst);
      int Bind = xs.Alloci32(numinst);
      int Mpermi = xs.Alloci32(numinst);
      int Mbeg = xs.Alloci32(this.Mdimi + 1);
      int Bbeg = xs.Alloci32(xdim1 + 1);
      int[] Msi = this.Msubi; int[] Msj = this.Msubj; double[] Mcof = this.Mcof; int mdimi = this.Mdimi; int mdimj = this.Mdimj;


      int[] I32 = xs.I32;
      long[] I64 = xs.I64;
      int nelem = 0; int nnz = 0;
      int nM = Mcof.Length;

      X.Inst(Mrowi, I64, Mrowj, I64);

      // When there are fewer instances than entries, X is merged sparsely against M. Otherwise
      // every entry is read at its row-major position.
      if (X.NumInst() < X.GetSize())
      {
        // Sparse variable - don't assume this.X.getSize() = xdim0 x xdim1
        for (int i = 0; i < mdimi + 1; ++i)
          I32[(int)(Mbeg) + i] = 0;

        // Computes M's row start offsets; no permutation is needed because the triplets are
        // already sorted by row.
        for (int j = 0; j < Msi.Length; ++j)
          I32[(int)(Mbeg) + (int)(Msi[j] + 1)]++;

        for (int i = 0; i < mdimi; ++i)
          I32[(int)(Mbeg) + i + 1] += I32[(int)(Mbeg) + i];

        if (nd == 1)
        {
          // Vector variable
          for (int i = 0; i < numinst; ++i)
          {
            I32[Bsubi + i] = (int)I64[(int)(Mrowi) + i];
          }
          for (int i = 0; i < numinst; ++i)
          {
            I32[Bind + i] = 0;
          }
        }
        else
        {
          // Matrix variable
          for (int i = 0; i < numinst; ++i)
          {
            I32[(int)(Bsubi) + i] = (int)(I64[(int)(Mrowi) + i] / xdim1);
          }
          for (int i = 0; i < numinst; ++i)
          {
            I32[(int)(Bind) + i] = (int)(I64[(int)(Mrowi) + i] % xdim1);
          }

        }

        // Groups instances by column of X into Mpermi with a stable counting sort, so each column
        // lists rows in ascending order. Bbeg then holds column starts, using the same shift-back
        // as M_hbeg.
        if (nd > 1)
        {
          for (int i = 0; i < xdim1 + 1; ++i)
            I32[(int)(Bbeg) + i] = 0;

          for (int i = 0; i < numinst; ++i)
            I32[(int)(Bbeg) + (int)(I32[Bind + i] + 1)]++;

          for (int i = 0; i < xdim1; ++i)
            I32[(int)(Bbeg) + i + 1] += I32[(int)(Bbeg) + i];

          // Now Bbeg[i]:Bbeg[i+1] contains all the indexes in the shape
          // appearing in sparsity mask where the second index is i
          for (int i = 0; i < numinst; ++i)
          {
            I32[(int)(Mpermi) + I32[(int)(Bbeg) + I32[(int)(Bind) + i]]] = i;
            ++I32[(int)(Bbeg) + I32[(int)(Bind) + i]];
          }
          for (int i = 0; i < xdim1; ++i)
            I32[(int)(Bbeg) + (int)(xdim1 - i)] = I32[(int)(Bbeg) + (int)(xdim1 - i - 1)];

          I32[(int)(Bbeg) + 0] = 0;
        }
        else
        {
          I32[(int)(Bbeg) + 0] = 0;
          I32[(int)(Bbeg) + 1] = numinst;
          for (int i = 0; i < numinst; ++i)
            I32[Mpermi + i] = i;
        }

        // In this counting pass, element (j,i) of M*X is nonempty when row j of M and column i of
        // X share an index. The loop order differs from the fill pass, but the totals are the
        // same.
        for (int i = 0; i < xdim1; ++i)
        {
          for (int j = 0; j < mdimi; ++j)
          {
            // compute intersection of  X[*,i] and M[j,*]
            int subnz = 0;
            int i0 = I32[(int)(Bbeg) + i]; int i1 = I32[(int)(Bbeg) + i + 1];
            int k0 = I32[(int)(Mbeg) + j]; int k1 = I32[(int)(Mbeg) + j + 1];

            // First entry in the masked sparse fashion
            while (k0 < k1 && i0 < i1)
            {
              if (Msj[k0] < I32[(int)(Bsubi) + I32[(int)(Mpermi) + i0]])
              {
                ++k0;
              }
              else if (Msj[k0] > I32[(int)(Bsubi) + I32[(int)(Mpermi) + i0]])
              {
                ++i0;
              }
              else
              {
                ++subnz; ++k0; ++i0;
              }
            }

            if (subnz > 0)
            {
              nnz += subnz;
              ++nelem;
            }
          }
        }
      }
      else
      {
        // Dense variable
        nnz = nM * xdim1;
        for (int k0 = 0; k0 < nM; )
        {
          ++k0;
          for (; k0 < nM && Msi[k0 - 1] == Msi[k0]; ++k0)
          { }
          ++nelem;
        }
        nelem = nelem * xdim1;
      }


      // The output is sparse when fewer than Mdimi*xdim1 elements are nonempty.
      bool sp = nelem < xdim1 * Mdimi;

      int nd_out = nd;
      rs.Alloc_expr(nd_out, nelem, nnz, sp);
      int rptr = rs.Ptr_base;
      int rshape = rs.Shape_base;
      int rsubj = rs.Nidxs_base;
      int rsp = sp ? rs.Sp_base : rs.Alloci64(nelem);
      int rcof = rs.Cof_base;
      rs.I32[rshape + 0] = Mdimi;
      // A vector X yields a vector result of length Mdimi.
      if (nd > 1) rs.I32[rshape + 1] = xdim1;

      int[] rd_I32 = rs.I32;
      long[] rd_I64 = rs.I64;
      double[] rd_F64 = rs.F64;

      int Rdprow = 0;
      int Rdpnz = 0;
      int subptrm = 0;

      rd_I32[(int)(rptr) + 0] = 0;
      if (X.NumInst() < X.GetSize())
      {
        // Structure of this.X may be completely different from shape of X
        for (int i = 0; i < mdimi; ++i)
        {
          // Fills in row-major output order. Rdprow is the position i*xdim1+j, and Rdpnz counts
          // the stored elements.
          for (int j = 0; j < xdim1; ++j)
          {
            int subnz = 0;
            int i0 = I32[(int)(Bbeg) + j]; int i1 = I32[(int)(Bbeg) + j + 1];
            int k0 = I32[(int)(Mbeg) + i]; int k1 = I32[(int)(Mbeg) + i + 1];

            // First entry in the masked sparse fashion
            while (k0 < k1 && i0 < i1)
            {
              if (Msj[k0] < I32[(int)Bsubi + I32[(int)Mpermi + i0]])
              {
                ++k0;
              }
              else if (Msj[k0] > I32[(int)Bsubi + I32[(int)Mpermi + i0]])
              {
                ++i0;
              }
              else
              {
                // Mpermi maps the column-grouped slot back to its instance, whose variable index
                // is in Mrowj.
                rd_I64[rsubj + subptrm] = I64[(int)(Mrowj) + I32[(int)(Mpermi) + i0]];
                rd_F64[rcof + subptrm] = Mcof[k0];

                ++subnz;
                ++subptrm;
                ++k0;
                ++i0;
              }
            }

            if (subnz > 0)
            {
              rd_I32[rptr + Rdpnz + 1] = subptrm;
              if (sp) rd_I64[rsp + Rdpnz] = Rdprow;
              ++Rdpnz;
            }
            ++Rdprow;
          }
        }
      }
      else
      {
        // Dense variable
        for (int k0 = 0; k0 < nM; )
        {
          // Each run of equal Msi is one row of M. For every k in the run, element (row,j) gets
          // M(row,k)*X(k,j), with X(k,j)'s variable read at position k*xdim1+j.
          int k0b = k0++;
          for (; k0 < nM && Msi[k0 - 1] == Msi[k0]; ++k0)
          { }

          for (int j = 0; j < xdim1; ++j)
          {
            for (int r = k0b; r < k0; ++r)
            {
              rd_I64[rsubj + subptrm] = I64[Mrowj + Msj[r] * xdim1 + j];
              rd_F64[rcof + subptrm] = Mcof[r];
              ++subptrm;
            }

            rd_I32[rptr + Rdpnz + 1] = subptrm;
            if (sp) rd_I64[rsp + Rdpnz] = Msi[k0b] * xdim1 + j;
            ++Rdpnz;
          }
        }
      }

      // Releases the temporary sparsity slot that was taken when the output is dense.
      if (!sp)
        rs.Popi64(nelem);

      // reset workspace
      xs.Clear();
    }

    private void Validate(int mdimi, int mdimj, int[] msubi, int[] msubj, double[] mcof)
    {
      // Every triplet must lie inside the matrix, and the list must be strictly increasing in
      // row-major order, so duplicates also fail.
      bool elm_in_array = true;
      for (int i = 0, _end = msubi.Length; i < _end; ++i)
        if (msubi[i] < 0 || msubi[i] >= mdimi ||
          msubj[i] < 0 || msubj[i] >= mdimj)
        { elm_in_array = false; }

      bool m_not_sorted = false;
      for (int i = 1, _end = msubi.Length; i < _end; ++i)
        if (
          (msubi[i - 1] > msubi[i]) ||
          (msubi[i - 1] == msubi[i] && msubj[i - 1] >= msubj[i])
        )
        { m_not_sorted = true; }

      if (!elm_in_array || m_not_sorted)
        throw new IndexError("Invalid matrix data");
    }

    /// <summary>
    /// M*X has shape mdimi by X's column count, and X*M has shape X's row count by mdimj.
    /// </summary>
    private static /*final*/ int[] Resshape(int mdimi, int mdimj, int[] xshape, bool left)
    {
      if (left)
        return (
       new int[] { mdimi, xshape[(int)(1)] }
        );
      else
        return (
       new int[] { xshape[0], mdimj }
        );
    }

    /// <summary>
    /// <para>Format as a string.</para>
    /// </summary>
    public override string ToString()
    {
      if (Left)
        return new evnerel.fusion.Utils.StringBuffer().A("ExprMulVar(M,").A(X.ToString()).A(")").ToString();
      else
        return new evnerel.fusion.Utils.StringBuffer().A("ExprMulVar(").A(X.ToString()).A(",M)").ToString();
    }
  }
}
