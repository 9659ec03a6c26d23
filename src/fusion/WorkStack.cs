using System;
using evnerel.fusion.Utils;
using evnerel.fusion;

namespace evnerel.fusion
{
	public class WorkStack { 

		public int /* 32-bit stack integer pointer */
		  Code_base=0,
		  Cconst_base=0,
		  Codeptr_base=0,
		  Cof_base=0,
		  Nidxs_base=0,
		  Sp_base=0,
		  Shape_base=0,
		  Ptr_base=0;         
		public bool Hassp=false;
		public int Ncodeatom = 0, Nelem = 0, Nnz = 0, Nd = 0;
		public int Pf64=0, Pi64=0, Pi32=0;			
		public double[] F64;	
		public long[] I64;     
		public int[] I32;       

		public WorkStack() {
			I32=new int[128];
			I64=new long[128];	
			F64=new double[128];	
		}

		public virtual void Validate() {
			Validate_from(Pi32,Pi64,Pf64,false);
		}

		public virtual void Validate_all() {
			Validate_from(Pi32,Pi64,Pf64,true);
		}

		private void Validate_from(int fi32, int fi64, int ff64,bool rec) {
			int nd  = I32[fi32-1];
			int nnz = I32[fi32-2-nd];
			int nde = I32[fi32-3-nd];
			bool hassp  =  0 != I32[fi32-4-nd];
			int ncall = I32[fi32-5-nd];
			int fi32t = fi32-6-nd-nnz; // Base of I32 call tree 
			int fi32c = ncall>0 ? fi32t - (nde+1) : fi32t; // Base of the CODE PTR list            
			int fi32a = fi32c - ncall; // Base of the CODE length info
			int fi64s =  hassp ? fi64 - nnz : fi64;  // Base of I64 sparsity indexes
			int fi64idx = fi64s-nde; // Base of I64 non-zero indexes
			int ff64con  = ff64 - ncall; // Base of F64 constants

			long var = 1;
			for (int i = 0; i < nd; ++i)
				var *= I32[fi32-nd-1+i];

			if (var < nnz)
				throw new UnexpectedError ("Invalid shape/nelem");
			if (var > nnz && (!hassp))
				throw new UnexpectedError ("Invalid hassp/nelem/shape");
			if (nde < I32[fi32t+nnz])
				throw new UnexpectedError ("Invalid ptr/nnz");
			// Check ptr
			for (int i = 0, len = nnz; i < len; ++i) {
				if (I32[fi32t+i] > I32[fi32t+i+1])
					throw new UnexpectedError ("Invalid ptr, not ascending");
			}
			// Check sparsity indexes
			if (hassp) {
				for (int i = 0, len = nnz-1; i < len; ++i) {
					if (I64[fi64s+i] > I64[fi64s+i+1])
						throw new UnexpectedError ("Invalid sp - not sorted");
				}
			}
			if (ncall > 0) {
				for (int r = 0, len = nde; r < len; ++r) {
					if (I32[fi32c+r] > I32[fi32c+r+1])
						throw new UnexpectedError ("Invalid codeptr - not ascending");
				}
				// Simulate code stack for every code atom
				for (int j = 0, len = nde; j < len; ++j) 
				{
					int sp = 0;
					for (int i = I32[fi32c+j], n = I32[fi32c+j+1]; i < n; ++i) 
					{
						int o = I32[fi32a+i];
						switch (o) {
							case 0: 
								break;
							case 1: // EYE
							case 2: // CONST->EYE
							case 10: ++sp; break; // DIAG->EYE
							case 3: // Mul
							case 5: // Add	
								if (sp < 2) 
									throw new UnexpectedError ("Code stack underflow");
								--sp; 
							break;
							case 4: // FLipSign: no change to stack size
							case 6: // Neg
								if (sp < 1) 
									throw new UnexpectedError ("Code stack underflow");
							break;
							case 8: {  // Sum
								int nsum = (int)F64[ff64con+i];
								if (nsum > sp) 
									throw new UnexpectedError ("Code stack underflow in SUM");
								sp -= nsum-1;
							} break;
							default: // Invalid code list opcode
								throw new UnexpectedError ("Invalid code list opcode");
						}
					}
					if (sp != 1) 
						throw new UnexpectedError ("Invalid code list result");
				}	
			}	
			if (rec && fi32a > 0)
				Validate_from(fi32a,fi64idx,ff64con-nde,rec);
		}

		private static int[] Slice(int[] a, int first, int last) {
			int[] r = new int[last > first ? last - first : 0];
			for (int i = first; i < last; ++i)
				r[i-first] = a[i];
			return r;
		}

		private static long[] Slice(long[] a, int first, int last) {
			long[] r = new long[last > first ? last - first : 0];
			for (int i = first; i < last; ++i)
				r[i-first] = a[i];
			return r;
		}

		private static double[] Slice(double[] a, int first, int last) {
			double[] r = new double[last > first ? last - first : 0];
			for (int i = first; i < last; ++i)
				r[i-first] = a[i];
			return r;
		}

		/** String describing the current expression tree on the stack */
		public virtual string FormatCurrent() {
			StringBuffer sb = new StringBuffer();
			sb.A("  nelem     = ").A(Nelem).A("\n")
			.A("").A(Nnz).A("\n"); // number of non-zeros
			sb.A("  hassp     = ").A(Hassp).A(" / ").A(Hassp).A("\n");
			sb.A("  shape     = ").A(Slice(I32, Shape_base, Shape_base+Nd)).A("\n");
			sb.A("").A(Slice(I32, Ptr_base, Ptr_base+Nelem+1)).A("\n");
			if (Ncodeatom > 0) 
				sb.A("  codeptr   = ").A(Slice(I32, Codeptr_base, Codeptr_base+Nnz+1)).A("\n");
			if (Hassp) 
                sb.A("").A(Slice(I64, Sp_base, Sp_base+Nelem)).A("\n");
            for (int i = 0, len = Nelem; i < len; ++i) 
			{
				sb.A("  row[").A(i).A("]").A("\n")
				.A("    nidx : ").A(Slice(I64, Nidxs_base+I32[(Ptr_base)+i], Nidxs_base+I32[(Ptr_base)+i+1])).A("\n")
				.A("    cof  : ").A(Slice(F64, Cof_base+I32[(Ptr_base)+i], Cof_base+I32[(Ptr_base)+i+1])).A("\n");
				if (Ncodeatom > 0) {
					for (int j = I32[(Ptr_base)+i], o = I32[(Ptr_base)+i+1]; j < o; ++j) 
					{
						sb.A("      code[").A(I64[(Nidxs_base)+j]).A("] ").A(Slice(I32, Code_base+I32[(Codeptr_base)+j], Code_base+I32[(Codeptr_base)+j+1])).A(Slice(F64, Cconst_base+I32[(Codeptr_base)+j], Cconst_base+I32[(Codeptr_base)+j+1])).A("\n");
					}
				}
			}

			return sb.ToString();
		}

		/** Peek top 32-bit integer, which is true if the expression has a sparsity pattern */
		public virtual bool Peek_hassp() {
			return 0 != Peeki32(3+Peek_nd());		
		}

		/** Peek top 32-bit integer, which is the number of non-zero entries in the expression */
		public virtual int Peek_nnz() {
			return Peeki32(2+Peek_nd());		
		}

		/** Peek top 32-bit integer, which is the number of rows in the expression */
		public virtual int Peek_nelem() {
			return Peeki32(1+Peek_nd());		
		}

		/** Peek top 32-bit integer, which correspond to dimension size of dimension i counting from 0 */
		public virtual int Peek_dim(int i) {
			return Peeki32(i+1);		
		}

		/** Peek top 32-bit integer on the stack, which is the number of dimensions of the expression stored on top of stack */
		public virtual int Peek_nd() {
			return Peeki32();		
		}
		
		/** Allocate an expression on the stack, the caller will then fill in the values of the allocated expression 
		 * @param nd The desired number of dimension in the allocated result
		 * @param nelem The number of rows in the result
		 * @param nnz The number of non-zero elements
		 * @param hassp Flag inidcating if the result should have a sparsity pattern
		 */
		public virtual void Alloc_expr(int nd, int nelem, int nnz, bool hassp) {
			Alloc_expr(nd,nelem,nnz,hassp,0);
		}


		public virtual void Alloc_expr(int nd, int nelem, int nnz, bool hassp, int ncodeatom) {
			if (nd < 0 || nelem < 0 || nnz < 0 || ncodeatom < 0) 
				throw new ExpressionError ("Attempted to allocate negative amount on work stack");
			//
			// nnz, cof
			// nnz, idx
			// nelem + (opt sparsity), hassp
			// nnz + 1, codeptr
			// ncodeatom code
			// nelem + 1, ptr
			// 4 - hassp, ncodeatom,nnz,nelem
			// nd + 1, dim, nd
			Cof_base      = Allocf64(nnz);
			Cconst_base  = Allocf64(ncodeatom);
			Nidxs_base    = Alloci64(nnz);
			Sp_base       = hassp ? Alloci64(nelem) : -9999;
			Code_base    = Alloci32(ncodeatom);
			Codeptr_base = ncodeatom > 0 ? Alloci32(nnz+1) : -9999;
			Ptr_base     = Alloci32(nelem+1);
			Pushi32(ncodeatom);
			Pushi32(hassp ? 1 : 0);
			Pushi32(nnz);
			Pushi32(nelem);
			Shape_base   = Alloci32(nd);
			Pushi32(nd);

			Ncodeatom = ncodeatom;
			Nd = nd;
			Nelem = nelem;
			Nnz = nnz;
			Hassp = hassp;
		}

		/** Restore the previous expression tree stored on the stack, setting the current expression to the previous */
		public virtual void Pop_expr() {
			//
			//  Pop structure according to: 
			//  hassp, nd, dim, nelem, nnz, ptr, idx, cof
			//
			Nd        = Popi32();
			Shape_base   = Popi32(Nd);
			Nelem     = Popi32();
			Nnz       = Popi32();
			Hassp     = (Popi32() != 0);
			Ncodeatom  = Popi32();
			Ptr_base     = Popi32(Nelem+1);
			Codeptr_base = Ncodeatom > 0 ? Popi32(Nnz+1) : -9999;
			Code_base    = Popi32(Ncodeatom);
			Sp_base       = Hassp ? Popi64(Nelem) : -9999;
			Nidxs_base    = Popi64(Nnz);
			Cconst_base  = Popf64(Ncodeatom);
			Cof_base      = Popf64(Nnz);
		}

		/** Copy the top expression deep-copy to the stack BASE */
		public virtual void Copy_expr(WorkStack to) {
			int i32 = Pi32, i64 = Pi64, f64 = Pf64; // remember the original pointer for later
			Pop_expr();  // pop current expression
			// Copy the arrays
			int ri32=to.Alloci32(i32-Pi32),ri64=to.Alloci64(i64-Pi64),rf64=to.Allocf64(f64-Pf64);
			Tools.Arraycopy(I32, Pi32, to.I32, ri32, i32-Pi32); 
			Tools.Arraycopy(I64, Pi64, to.I64, ri64, i64-Pi64); 
			Tools.Arraycopy(F64, Pf64, to.F64, rf64, f64-Pf64); 
			Pi32 = i32; // restore the stack pointer
			Pi64 = i64; 
			Pf64 = f64; 
		}

		/** Move the top expression to the stack BASE */
		public virtual void Move_expr(WorkStack to) {
			int i32 = Pi32, i64 = Pi64, f64 = Pf64; // remember the original pointer for later
			Pop_expr();  // pop current expression
			// Copy the arrays
			int ri32=to.Alloci32(i32-Pi32),ri64=to.Alloci64(i64-Pi64),rf64=to.Allocf64(f64-Pf64);
			Tools.Arraycopy(I32, Pi32, to.I32, ri32, i32-Pi32); 
			Tools.Arraycopy(I64, Pi64, to.I64, ri64, i64-Pi64); 
			Tools.Arraycopy(F64, Pf64, to.F64, rf64, f64-Pf64);
		}

		public virtual void Peek_expr() {
			int i32 = Pi32, i64 = Pi64, f64 = Pf64; // remember the original pointer for later
			Pop_expr();  // pop current expression
			// Lift the borders up again
			Pi32 = i32; // restore the stack pointer
			Pi64 = i64; 
			Pf64 = f64; 
		}

		/** Ensure that the last expression on the stack has a sparsity pattern */
		public virtual void Ensure_sparsity() {
			int nd = I32[Pi32-1];
			bool hassp =  I32[Pi32-4-nd] != 0;
			int nelem = I32[Pi32-2-nd];
			if (!hassp) { // If not present, put a dense sparsity
				I32[Pi32-4-nd]= 1;
				int sp = Alloci64(nelem);
				for (int i = 0, len = nelem; i < len; ++i)
					I64[sp+i] = i;
			}
		}

		public virtual void Clear() {
			Pi32 = 0;
			Pi64 = 0;
			Pf64 = 0;
		}

		public virtual int Allocf64(int n) {
			Ensuref64(n);
			int b = Pf64;
			Pf64 += n;
			return b;
		}
		public virtual int Alloci64(int n) {
			Ensurei64(n);
			int b = Pi64;
			Pi64 += n;
			return b;
		}
		public virtual int Alloci32(int n) {
			if (n > 0) {
				Ensurei32(n);
				int b = Pi32;
				Pi32 += n;
				return b;
			} else {
				return 0;
			}
		}

		public virtual void Pushf64(double v) { Ensuref64(1); F64[Pf64] = v; Pf64++; }
		public virtual void Pushi64(long v) { Ensurei64(1); I64[Pi64] = v; Pi64++; }
		public virtual void Pushi32(int v) { Ensurei32(1); I32[Pi32] = v; Pi32++; }

		public virtual void Ensuref64(int n) {
			int l = Compute_new_size(F64.Length,Pf64,n);
			if (l > F64.Length) {
				double[] z = new double[l];
				Tools.Arraycopy(F64,0,z,0,Pf64); 
				F64  = z;
			} 
		}
		public virtual void Ensurei64(int n) {
			int l = Compute_new_size(I64.Length,Pi64,n);
			if (l > I64.Length) {
				long[] z = new long[l];
				Tools.Arraycopy(I64,0,z,0,Pi64); 
				I64  = z;
			} 
		}
		public virtual void Ensurei32(int n) {
			int l = Compute_new_size(I32.Length,Pi32,n);
			if (l > I32.Length) {
				int[] z = new int[l];
				Tools.Arraycopy(I32,0,z,0,Pi32); 
				I32  = z;
			}	
		}

		private static int Compute_new_size(int cursize, int top, int n) {
			if (cursize-top < n) {
				if (int.MaxValue - top < n) 
					throw new UnexpectedError ("Internal: maximum array length exceeded in allocation");
				// 2^30 is the maximum array length that will be tried allocated
				if (cursize >= (1<<30)-1)
					return (1<<30)-1;
				if (cursize < n)
					return n + cursize;
				else 
					return cursize * 2;
			} else {
				return cursize;
			}
		}

		public virtual int Popf64(int n) {
			Pf64 -= n;
			if (Pf64 < 0) 
				throw new UnexpectedError ("Internal: stack underflow");
			return Pf64;
		}
		public virtual int Popi64(int n) {
			Pi64 -= n;
			if (Pi64 < 0) 
				throw new UnexpectedError ("Internal: stack underflow");
			return Pi64;
		}
		public virtual int Popi32(int n) {
			Pi32 -= n;
			if (Pi32 < 0) 
				throw new UnexpectedError ("Internal: stack underflow");
			return Pi32;
		}
		public virtual void Popf64(int n, double[] r, int ofs) {
			Pf64 -= n;
			if (Pf64 < 0) 
				throw new UnexpectedError ("Internal: stack underflow");
			Tools.Arraycopy(F64,Pf64, r,ofs, n);
		}
		public virtual void Popi64(int n, long[] r, int ofs) {
			Pi64 -= n;
			if (Pi64 < 0) 
				throw new UnexpectedError ("Internal: stack underflow");
			Tools.Arraycopy(I64,Pi64, r,ofs, n);
		}

		public virtual void Popi32(int n, int[] r, int ofs) {
			Pi32 -= n;
			if (Pi32 < 0) 
				throw new UnexpectedError ("Internal: stack underflow");
			Tools.Arraycopy(I32,Pi32, r,ofs, n);
		}

		// POP 
		
		public virtual double Popf64() { Pf64--; if (Pf64 < 0) throw new UnexpectedError ("Internal: stack underflow"); return F64[Pf64]; }
		public virtual long   Popi64() { if (Pi64 < 0) throw new UnexpectedError ("Internal: stack underflow"); Pi64--; return I64[Pi64]; }
		public virtual int    Popi32() { Pi32--; if (Pi32 < 0) throw new UnexpectedError ("Internal: stack underflow"); return I32[Pi32]; }

		// PEEK
		
		public virtual double Peekf64()  { return F64[Pf64-1]; }
		public virtual long   Peeki64()  { return I64[Pi64-1]; }
		public virtual int    Peeki32()  { return I32[Pi32-1]; }
		
		public virtual double Peekf64(int i)  { return F64[Pf64-i-1]; }
		public virtual long   Peeki64(int i)  { return I64[Pi64-i-1]; }
		public virtual int    Peeki32(int i)  { return I32[Pi32-i-1]; }

	}
}
