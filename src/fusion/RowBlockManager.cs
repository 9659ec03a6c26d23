using evnerel.fusion;
using evnerel.fusion.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace evnerel.fusion
{
    
    /// <summary>
    /// A class that manages an array of rows grouped into blocks. Rows may be created and removed, and allows for mapping
    /// a parameterized expression into each element in a row.
    /// 
    /// An indexindiv specifies the index of an individual element in a row block.
    /// 
    /// The identification of a block index is an identifier between 0 and the capacity of the block, and the size of a 
    /// block is the number of rows associated with a block index. 
    /// </summary>
    public class RowBlockManager
    {
        private const int CODE_PARAM = 1;
        private const int CODE_CONST = 2;
        private const int CODE_PLUS = 3;
        private const int CODE_NEG = 4;
        private const int CODE_MUL = 5;
        private const int CODE_INV = 6;
        private const int CODE_SUM = 8;
        private const int CODE_TRIVIAL = 10;

        /// <summary>
        /// When a row is posted with its mapping to a parameterized expression, 
        /// the run time packaged usage of parameters is extracted into a continous block of memory. This means that
        /// the a mapping of an element is expanded in to several arithmetic commands, each of which has a different 
        /// size memory consumption. The storage includes the following data elements: A list of parameterized element indexes (Param_varidx), the size of 
        /// the code block associated with each parameterized element (Param_code_sizes) and the code and constants themselves (Code, Cconst). 
        /// All rows are stored in a continuous sequential way in these data structures, so each row is determined by a slice in each
        /// of them. The slice in the parameterized elements index and code sizes are given by the value of the elements in Row_param_ptrb
        /// and Row_param_ptre (begin and end pointers into the parameterixed elements and code sizes). The slices into the code and constants
        /// are given by the individual code sizes and Row_code_ptr. The block belonging to a given row thus starts from Row_code_ptr[i]
        /// and for each of the entries in the parameter slices a number of elements equal to the element of code size is used and incremented
        /// to the next slice.
        /// </summary>
        public int Varidx_used = 0, Code_used = 0;
        public double[] Cconst = null;
        public int[] Code = null;
        public int First_free_codeitem = 0;
        public int[] Param_code_sizes = null;
        public long[] Param_varidx = null;
        public int First_free_entry = 0;
        public int[] Row_code_ptr = null;
        public int[] Row_param_ptre = null;
        public int[] Row_param_ptrb = null;
        /// <summary>
        /// The internal LinkedBlocks object that manages the rows.
        /// </summary>
        public LinkedBlocks Blocks;

        
        /// <summary>
        /// Make a deep copy of the object.
        /// <param name="that">The object to copy</param>
        /// </summary>
        public RowBlockManager(RowBlockManager that)
        {
            // Every array is copied, so changes to the copy do not affect the source's storage.
            Blocks = new LinkedBlocks(that.Blocks);
            Row_param_ptrb = (that.Row_param_ptrb == null ? null : Tools.Arraycopy(that.Row_param_ptrb));
            Row_param_ptre = (that.Row_param_ptre == null ? null : Tools.Arraycopy(that.Row_param_ptre));
            Row_code_ptr = (that.Row_code_ptr == null ? null : Tools.Arraycopy(that.Row_code_ptr));
            First_free_entry = that.First_free_entry;
            Param_varidx = (that.Param_varidx == null ? null : Tools.Arraycopy(that.Param_varidx));
            Param_code_sizes = (that.Param_code_sizes == null ? null : Tools.Arraycopy(that.Param_code_sizes));
            First_free_codeitem = that.First_free_codeitem;
            Code = (that.Code == null ? null : Tools.Arraycopy(that.Code));
            Cconst = (that.Cconst == null ? null : Tools.Arraycopy(that.Cconst));
            Code_used = that.Code_used;
            Varidx_used = that.Varidx_used;
        }

        /// <summary>
        /// Construct an empty instance of RowBlockManager.
        /// </summary>
        public RowBlockManager()
        {
            Blocks = new LinkedBlocks();
            Row_param_ptrb = null;
            Row_param_ptre = null;
            Row_code_ptr = null;
            First_free_entry = 0;
            Param_varidx = null;
            Param_code_sizes = null;
            First_free_codeitem = 0;
            Code = null;
            Cconst = null;
            Code_used = 0;
            Varidx_used = 0;
        }

        /// <summary>
        /// The number of parameterized entries.
        /// </summary>
        /// <returns>The number of parameterized entries</returns>
        public virtual int Num_parameterized()
        {
            return Varidx_used;
        }

        /// <summary>
        /// True iff the manager contains any parameterized rows
        /// </summary>
        /// <returns>true if any indexes are parameterized</returns>
        public virtual bool Is_parameterized()
        {
            // This tests the live code count, so rows whose chunks were all trivial or constant do
            // not count.
            return Code_used > 0;
        }


        /// <summary>
        /// The number of rows associated with a pecifi linked internal block.
        /// <param name="id">The block id</param>
        /// </summary>
        /// <returns>A size.</returns>
        public virtual int Blocksize(int id)
        {
            return Blocks.Blocksize(id);
        }
        /// <summary>
        /// The number of blocks the data structure can accomodate.
        /// </summary>
        /// <returns>The block capacity.</returns>
        public virtual int Block_capacity()
        {
            return Blocks.Block_capacity();
        }
        /// <summary>
        /// The total number of individual rows can be stored in the block in total
        /// where each block can contain a subset of individual rows.
        /// </summary>
        /// <returns>The overall capacity</returns>
        public virtual int Capacity()
        {
            return Blocks.Capacity();
        }


        /// <summary>
        /// Extract the row numbers belonging to a specific block id.
        /// <param name="id">The id</param>
        /// <param name="target">A target array</param>
        /// <param name="offset">An offset into the target to write to</param>
        /// </summary>
        public virtual void Get(int id, int[] target, int offset)
        {
            Blocks.Get(id, target, offset);
        }



        /// <summary>
        /// Evaluate the rows using a specific set of parameter values.
        /// </summary>
        /// <param name="xs">A WorkStack available for use.</param>
        /// <param name="param_value">The varioius parameter values. Must be of size Parameter_manager.Num_parameters()</param>
        /// <param name="subi">An indxarray to populate</param>
        /// <param name="subj">An indxarray to populate</param>
        /// <param name="val">A value array to populate </param>
        public virtual void Evaluate(WorkStack xs, double[] param_value, int[] subi, int[] subj, double[] val)
        {
            // Evaluate runs a stack machine, and its stack never holds more values than the
            // program has instructions. Code_used, the total code length of all live rows, is
            // therefore enough scratch space for any single row's program. The space is popped
            // again at the end.
            int code_sp = xs.Allocf64(Code_used);
            int code_index = 0;
            double[] codestack = xs.F64;
            int next_row = 0;
            // Each parameterized entry produces exactly one (row, column, value) triple. So subi,
            // subj and val must hold at least Num_parameterized() items, and they are filled from
            // index 0 in row order.
            for (int i = 0, len = Row_param_ptrb.Length; i < len; ++i)
            {
                // Rows with an empty slice have no code, and their Row_code_ptr is never read.
                // Released, cleared and never-set rows all take this branch.
                if (Row_param_ptrb[i] < Row_param_ptre[i])
                {
                    // A row's entries lie back to back in Code/Cconst starting at Row_code_ptr.
                    // Because codekeyptr is not reset between entries, entry j+1 starts where
                    // entry j ended.
                    int codekeyptr = Row_code_ptr[i];
                    for (int j = Row_param_ptrb[i], lenj = Row_param_ptre[i]; j < lenj; ++j)
                    {
                        for (int k = 0, lenk = Param_code_sizes[j]; k < lenk; ++k)
                        {
                            // Cconst runs in parallel with Code. For a parameter it holds the
                            // parameter index, for a constant the value, and for a sum the operand
                            // count. Codes not listed here are skipped without touching the stack.
                            switch (Code[codekeyptr])
                            {
                                case CODE_PARAM:
                                    // The parameter index is kept as a double in Cconst and
                                    // truncated back to int. It must be below param_value.Length.
                                    codestack[code_sp + code_index] = param_value[(int)Cconst[codekeyptr]];
                                    ++code_index;
                                    break;
                                case CODE_CONST:
                                    codestack[code_sp + code_index] = Cconst[codekeyptr];
                                    ++code_index;
                                    break;
                                case CODE_PLUS:
                                    codestack[code_sp + code_index - 2] += codestack[code_sp + code_index - 1];
                                    --code_index;
                                    break;
                                case CODE_NEG:
                                    codestack[code_sp + code_index - 1] = -codestack[code_sp + code_index - 1];
                                    break;
                                case CODE_MUL:
                                    codestack[code_sp + code_index - 2] *= codestack[code_sp + code_index - 1];
                                    --code_index;
                                    break;
                                case CODE_INV:
                                    codestack[code_sp + code_index - 1] = 1.0 / codestack[code_sp + code_index - 1];
                                    break;
                                // A sum pops Cconst[codekeyptr] values and pushes their total. For
                                // example, with stack [a, b, c] and count 3 the stack becomes
                                // [a+b+c]. A count of 0 pushes 0.0.
                                case CODE_SUM:
                                {
                                    double sum = 0.0;
                                    for (int multiplicity = 0, multiplicitymax = (int)Cconst[codekeyptr]; multiplicity < multiplicitymax; ++multiplicity)
                                    {
                                        sum += codestack[code_sp + code_index - 1];
                                        --code_index;
                                    }
                                    codestack[code_sp + code_index] = sum;
                                    ++code_index;
                                }
                                    break;
                            }
                            ++codekeyptr;
                        }
                        subi[next_row] = i;
                        subj[next_row] = (int)Param_varidx[j];
                        // A well-formed program leaves its single result at the stack bottom. For
                        // example, PARAM 0, CONST 2, MUL yields 2*param_value[0].
                        val[next_row] = codestack[code_sp];
                        // The stack is reset per entry, so every program has to start from an
                        // empty stack.
                        code_index = 0;
                        ++next_row;
                    }
                }
            }
            xs.Popf64(Code_used);
        }

        /// <summary>
        /// Replace the code of a number of rows in the manager. The number of tuples (Param_varidx) associated with each row is derived 
        /// from the code sizes in parameterized_expressions.
        /// <param name="rs">A WorkStack available for use.</param>
        /// <param name="nativeidxs">Target rows</param>
        /// <param name="ptr">A list of offset into parameterized_expressions, one offset for each target row</param>
        /// <param name="nidxs">Pointer into the target nidxs</param>
        /// <param name="codeptr">Pointer into the parameterized_expressions.code_codeptr</param>
        /// <param name="code_p">Pointer into parameterized_expressions.code</param>
        /// <param name="cconst_p">Pointer into parameterized_expressions.cconst</param>
        /// </summary>
        public virtual void Replace_row_code(WorkStack rs, int[] nativeidxs, int ptr, int nidxs, int codeptr, int code_p, int cconst_p)
        {
            // Everything is read from the work stack: ints[ptr+i]..ints[ptr+i+1] is the range of
            // expression chunks for target row i. ints[codeptr+j]..ints[codeptr+j+1] is the code
            // range of chunk j inside the code_p/cconst_p areas, and longs[nidxs+j] is its column.
            int nrows = nativeidxs.Length;
            int[] ints = rs.I32;
            long[] longs = rs.I64;
            double[] dbls = rs.F64;
            // Set to false if any target index is negative
            bool iscons = true;

            //compute the size
            int numvaridx = 0;
            int numcode = 0;
            for (int i = 0, len = nrows; i < len; ++i)
            {
                // The first pass only counts the entries and code that will be stored, so capacity
                // can be ensured once before any pointer is assigned.
                for (int j = ints[ptr + i], lenj = ints[ptr + i + 1]; j < lenj; ++j)
                {
                    int chunksize = ints[codeptr + j + 1] - ints[codeptr + j];
                    // A one-instruction chunk that is trivial or constant is not stored at all.
                    // Such a column is not parameterized, and Evaluate emits nothing for it. The
                    // same test is repeated in all three passes and must stay identical, or the
                    // counts and the copied data will disagree.
                    if (chunksize != 1 || (ints[code_p + ints[codeptr + j]] != CODE_TRIVIAL && 
                                           ints[code_p + ints[codeptr + j]] != CODE_CONST))
                    {
                        ++numvaridx;
                        numcode += chunksize;
                    }
                }
            }

            //delete alle rows and update counts
            Clear_row_code(nativeidxs);
            Ensure_code_cap(numvaridx, numcode);
            Code_used += numcode;
            Varidx_used += numvaridx;
            // Compression runs when the free pointer exceeds twice the live code. For example,
            // with Code_used 100 and First_free_codeitem 250 it compacts. It runs before new
            // slices are assigned, so the new rows are appended after the compacted data. Their
            // old slices were already emptied by Clear_row_code and are not carried over.
            if (First_free_codeitem > Code_used * 2) //double the used amount, triggers compression
            {
                Compress();
            }

            // adjust the pointers in the original array and the variable row control lists
            for (int i = 0, len = nrows; i < len; ++i)
            {
                int nativeidx = nativeidxs[i];
                int nidxs_hyp = 0;
                int lencode_hyp = 0;
                for (int j = ints[ptr + i], lenj = ints[ptr + i + 1]; j < lenj; ++j)
                {
                    int chunksize = ints[codeptr + j + 1] - ints[codeptr + j];
                    if (chunksize != 1 || (ints[code_p + ints[codeptr + j]] != CODE_TRIVIAL && 
                                           ints[code_p + ints[codeptr + j]] != CODE_CONST))
                    {
                        ++nidxs_hyp;
                        lencode_hyp += chunksize;
                    }
                }

                // A row whose chunks were all filtered out keeps the empty slice set by
                // Clear_row_code and counts as not parameterized.
                if (nidxs_hyp > 0)
                {
                    // new starting index for the parameter entries
                    Row_param_ptrb[nativeidx] = First_free_entry;
                    //slice below is "exclusive last", i.e. entries nb, nb+1, ..., ne-1, hence +=nidxs
                    Row_param_ptre[nativeidx] = First_free_entry + nidxs_hyp;
                    // New rows are always appended at the free pointers. Space from replaced rows
                    // is only reclaimed by Compress.
                    Row_code_ptr[nativeidx] = First_free_codeitem;
                    First_free_entry += nidxs_hyp;
                    First_free_codeitem += lencode_hyp;
                }
            } // for rows

            // transfer the data
            for (int i = 0, len = nrows; i < len; ++i)
            {
                // The third pass relies on the slice starts written in the second pass. A target
                // row listed twice would have its second assignment overwrite the first.
                int nativeidx = nativeidxs[i];
                int codeitem = Row_code_ptr[nativeidx];
                int nidxitem = Row_param_ptrb[nativeidx];
                for (int j = ints[ptr + i], lenj = ints[ptr + i + 1]; j < lenj; ++j)
                {
                    int chunksize = ints[codeptr + j + 1] - ints[codeptr + j];
                    if (chunksize != 1 || (ints[code_p + ints[codeptr + j]] != CODE_TRIVIAL && 
                                           ints[code_p + ints[codeptr + j]] != CODE_CONST))
                    {
                        //copy code and constant values to target
                        for (int k = ints[codeptr + j], k2 = ints[codeptr + j + 1]; k < k2; ++k)
                        {
                            Code[codeitem] = ints[code_p + k];
                            Cconst[codeitem] = dbls[cconst_p + k];
                            ++codeitem;
                        }
                        // copy code size target
                        Param_code_sizes[nidxitem] = ints[codeptr + j + 1] - ints[codeptr + j];
                        Param_varidx[nidxitem] = longs[nidxs + j];
                        // Negative columns are only recorded here. The data is fully written and
                        // the counters updated before the exception below, so the stored state
                        // already includes these rows when it is thrown.
                        iscons = iscons && !(longs[nidxs + j] < 0);
                        ++nidxitem;
                    }
                } // for a row
            } // for rows

            if (!iscons)
                throw new ParameterError("Expression contains parameterized SDP non-zero");
        }

        /// <summary>
        /// Delete the code associated with a set of rows.
        /// <param name="nativeidxs">The rows</param>
        /// </summary>
        public virtual void Clear_row_code(int[] nativeidxs)
        {
            // Before the first Ensure_code_cap nothing is stored, so there is nothing to clear.
            if (Row_param_ptrb != null)
            {
                for (int i = 0, len = nativeidxs.Length; i < len; ++i)
                {
                    // Only the counters and the row slice are reset. The code itself stays in
                    // Code/Cconst until Compress drops it.
                    for (int j = Row_param_ptrb[nativeidxs[i]], lenj = Row_param_ptre[nativeidxs[i]]; j < lenj; ++j)
                    {
                        Code_used -= Param_code_sizes[j];
                    }
                    Varidx_used -= Row_param_ptre[nativeidxs[i]] - Row_param_ptrb[nativeidxs[i]];
                    // Begin and end both set to 0 give an empty slice, which Evaluate, Compress
                    // and Row_is_parameterized all treat as "no code".
                    Row_param_ptrb[nativeidxs[i]] = 0;
                    Row_param_ptre[nativeidxs[i]] = 0;
                }
            }
        }

        /// <summary>
        /// Delete the code entries of the given columns from every row. The other entries of a row
        /// move down over the deleted ones, keeping their order.
        /// <param name="nidxs">The native indexes of the columns</param>
        /// </summary>
        public virtual void Remove_columns(ISet<long> nidxs)
        {
            if (Row_param_ptrb == null) return;
            for (int i = 0, len = Row_param_ptrb.Length; i < len; ++i)
            {
                int w = Row_param_ptrb[i], cr = Row_code_ptr[i], cw = cr;
                for (int j = Row_param_ptrb[i], lenj = Row_param_ptre[i]; j < lenj; ++j)
                {
                    int size = Param_code_sizes[j];
                    if (nidxs.Contains(Param_varidx[j])) { Code_used -= size; --Varidx_used; }
                    else
                    {
                        Tools.Arraycopy(Code, cr, Code, cw, size);
                        Tools.Arraycopy(Cconst, cr, Cconst, cw, size);
                        Param_code_sizes[w] = size;
                        Param_varidx[w++] = Param_varidx[j];
                        cw += size;
                    }
                    cr += size;
                }
                Row_param_ptre[i] = w;
            }
        }

        /// <summary>
        /// Compact the code areas by moving all used items to the front of the arrays.
        /// </summary>
        private void Compress()
        {
            // The temporary buffers hold only the live data. They are copied back into the
            // existing arrays, so capacities never shrink here.
            int[] Tmp_code = new int[Code_used];
            double[] Tmp_cconst = new double[Code_used];
            long[] Tmp_param_varidx = new long[First_free_entry];
            int[] Tmp_param_code_sizes = new int[First_free_entry];
            int nbit = 0;
            int cbit = 0;
            for (int i = 0, len = Row_param_ptrb.Length; i < len; ++i)
            {
                int csize = 0;
                // An empty row copies nothing, but it still gets its pointers reset to the current
                // compaction position.
                int nsize = Row_param_ptre[i] - Row_param_ptrb[i];
                Tools.Arraycopy(Param_varidx, Row_param_ptrb[i], Tmp_param_varidx, nbit, nsize);
                Tools.Arraycopy(Param_code_sizes, Row_param_ptrb[i], Tmp_param_code_sizes, nbit, nsize);
                for (int j = Row_param_ptrb[i], len2 = Row_param_ptre[i]; j < len2; ++j)
                {
                    csize += Param_code_sizes[j];
                }
                // A row's code length is not stored directly. It is the sum of its entries' code
                // sizes.
                Tools.Arraycopy(Code, Row_code_ptr[i], Tmp_code, cbit, csize);
                Tools.Arraycopy(Cconst, Row_code_ptr[i], Tmp_cconst, cbit, csize);
                Row_param_ptrb[i] = nbit;
                Row_param_ptre[i] = nbit + nsize;
                Row_code_ptr[i] = cbit;
                cbit += csize;
                nbit += nsize;
            }
            Tools.Arraycopy(Tmp_param_varidx, 0, Param_varidx, 0, nbit);
            Tools.Arraycopy(Tmp_param_code_sizes, 0, Param_code_sizes, 0, nbit);
            Tools.Arraycopy(Tmp_code, 0, Code, 0, cbit);
            Tools.Arraycopy(Tmp_cconst, 0, Cconst, 0, cbit);
            // After compaction the free pointers equal the live totals, so all reclaimed space
            // lies after them.
            First_free_codeitem = cbit;
            First_free_entry = nbit;
        }

        /// <summary>
        /// Ensure that the indexlist with size nentry and code buffer with code size can be added.
        /// <param name="nentry">Number of entries to add</param>
        /// <param name="codesize">Amount of new code</param>
        /// </summary>
        private void Ensure_code_cap(int nentry, int codesize)
        {
            //resize if needed
            if (Row_code_ptr == null) 
            {
                int initial_varidx_cap;
                // Initial capacities are 128 doubled until they fit. For example, nentry 300 gives
                // 512, and nentry 0 gives 128.
                for (initial_varidx_cap = 128; initial_varidx_cap < nentry; initial_varidx_cap *= 2) ;
                int initial_code_cap;
                for (initial_code_cap = 128; initial_code_cap < codesize; initial_code_cap *= 2) ;
                // Row pointer arrays are created lazily with the current block capacity. Allocate
                // keeps them in step afterwards.
                Row_param_ptrb = new int[Blocks.Capacity()];
                Row_param_ptre = new int[Blocks.Capacity()];
                Row_code_ptr = new int[Blocks.Capacity()];
                Param_varidx = new long[initial_varidx_cap];
                Param_code_sizes = new int[initial_varidx_cap];
                Code = new int[initial_code_cap];
                Cconst = new double[initial_code_cap];
            }
            else
            {
                int newcapacity;
                if (nentry > Param_varidx.Length - First_free_entry)
                {
                    // Growth doubles until the free tail fits the request. Only the used prefix up
                    // to the free pointer is copied.
                    for (newcapacity = Param_varidx.Length; (newcapacity - First_free_entry) < nentry; newcapacity *= 2) ;
                    long[] tmpnidxs_varidx = new long[newcapacity];
                    int[] tmpnidxs_codesize = new int[newcapacity];
                    Tools.Arraycopy(Param_varidx, 0, tmpnidxs_varidx, 0, First_free_entry);
                    Tools.Arraycopy(Param_code_sizes, 0, tmpnidxs_codesize, 0, First_free_entry);
                    Param_varidx = tmpnidxs_varidx;
                    Param_code_sizes = tmpnidxs_codesize;
                }
                if (codesize > Code.Length - First_free_codeitem)
                {
                    for (newcapacity = Code.Length; codesize > (newcapacity - First_free_codeitem); newcapacity *= 2) ;
                    int[] tmpcodekeys = new int[newcapacity];
                    Tools.Arraycopy(Code, 0, tmpcodekeys, 0, First_free_codeitem);
                    double[] tmpcodeconsts = new double[newcapacity];
                    Tools.Arraycopy(Cconst, 0, tmpcodeconsts, 0, First_free_codeitem);
                    Code = tmpcodekeys;
                    Cconst = tmpcodeconsts;
                }
            }
        }


        /// <summary>
        /// Delete a block at block id id.
        /// <param name="id">Block index</param>
        /// <param name="nativeidxs">The row data associated with the block stored here</param>
        /// </summary>
        public virtual void Release(int id, int[] nativeidxs)
        {
            // The row numbers must be read before Free, because the block data is not used after
            // it is freed. nativeidxs must hold at least Blocksize(id) items.
            int len = Blocks.Blocksize(id);
            Blocks.Get(id, nativeidxs, 0);
            Blocks.Free(id);
            // When no code was ever stored, the row pointer arrays do not exist and there is
            // nothing to reset.
            if (Row_code_ptr != null)
            {
                for (int i = 0; i < len; ++i)
                {
                    int idx = nativeidxs[i];
                    for (int j = Row_param_ptrb[idx], lenj = Row_param_ptre[idx]; j < lenj; ++j)
                    {
                        Code_used -= Param_code_sizes[j];
                    }
                    Varidx_used -= (Row_param_ptre[idx] - Row_param_ptrb[idx]);
                    Row_param_ptre[idx] = 0;
                    Row_param_ptrb[idx] = 0;
                }
            }
        }
        /// <summary>
        /// Allocate n new row indexes.
        /// <param name="nativeidxs">Array of row numbers to associate a row block with.</param>
        /// </summary>
        /// <returns>An index that identifies the row block</returns>
        public virtual int Allocate(int[] nativeidxs)
        {
            int n = nativeidxs.Length;
            int id = Blocks.Alloc(n);
            Blocks.Get(id, nativeidxs, 0);
            // The row pointer arrays must cover every row index the blocks can hand out. New tail
            // entries are 0, meaning an empty slice. Before any code is stored, the arrays are
            // sized later by Ensure_code_cap instead.
            if (Row_code_ptr != null && Blocks.Capacity() > Row_param_ptrb.Length)
            {
                int[] tmp1 = new int[Blocks.Capacity()];
                Tools.Arraycopy(Row_param_ptrb, 0, tmp1, 0, Row_param_ptrb.Length);
                int[] tmp2 = new int[Blocks.Capacity()];
                Tools.Arraycopy(Row_param_ptre, 0, tmp2, 0, Row_param_ptre.Length);
                int[] tmp3 = new int[Blocks.Capacity()];
                Tools.Arraycopy(Row_code_ptr, 0, tmp3, 0, Row_code_ptr.Length);
                Row_param_ptrb = tmp1;
                Row_param_ptre = tmp2;
                Row_code_ptr = tmp3;
            }
            return id;
        }

        /// <summary>
        /// Check if a row has a mapping to a parameterized expression.
        /// <param name="i">Row identifier</param>
        /// </summary>
        /// <returns>True iff an expression is mapped to the index</returns>
        public virtual bool Row_is_parameterized(int i)
        {
            // Rows are reported as parameterized only when their slice is non-empty.
            return (Row_param_ptrb != null && (Row_param_ptrb[i] < Row_param_ptre[i]));
        }

    }

}
