/*
 * Wraps one native environment handle and exposes its services through managed methods:
 * environment lifetime, routing of the four native output streams to managed Stream objects,
 * license control, and dense and sparse linear algebra. Methods that take arrays check nulls and
 * lengths in managed code and throw ArrayLengthException before any native call is made. Every
 * call that returns a rescode passes it to handle_res, which turns error and warning responses
 * into exceptions. Stream output flows from the native side into one shared static delegate,
 * _streamCB. That delegate gets a weak GCHandle back as its user handle and forwards the text to
 * the matching Stream. The expected order is to construct, call methods, then call Dispose once.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace evnerel {
  /// <summary>
  /// Owns the native environment handle plus the GCHandles used for stream callbacks, so it must be
  /// disposed to release them.
  /// </summary>
  public sealed class Env : IDisposable {
    /// <summary>
    /// Native environment handle filled by MSK_XX_makeenv. It stays 0 when the instance is built
    /// with globalenv true. It is passed as the first argument to the instance-level native calls.
    /// </summary>
    nint native_env;
    /// <summary>
    /// One slot per streamtype, indexed by (int)which, with four slots. These strong references
    /// keep each linked Stream alive, because the GCHandles in strmHandle are weak.
    /// </summary>
    Stream[] strmCB;
    /// <summary>
    /// Weak handles parallel to strmCB. A slot holds an allocated handle only while the matching
    /// strmCB slot is non-null. Its nint value is the user handle the native side passes back to
    /// _streamCB.
    /// </summary>
    GCHandle[]
     strmHandle;
    /// <summary>
    /// Normal (strong) handle keeping the single StreamCBType delegate alive, so the function
    /// pointer given to native code stays valid while streams are linked.
    /// </summary>
    GCHandle strmFuncHandle;
    /// <summary>
    /// Callback shape the native side invokes for stream output. handle is a GCHandle converted to
    /// nint, and msg is a byte pointer decoded by Utils.UTF8_to_String.
    /// </summary>
    unsafe
     delegate void StreamCBType(nint handle, byte* msg);

    /// <summary>
    /// Links a callback to one of the environment's streams. The delegate is marshalled to a native
    /// function pointer, and handle is returned unchanged on each call.
    /// </summary>
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_linkfunctoenvstream( /*MSKenv_t*/ 
       nint           env      , 
       streamtype whichstream, 
       /*MSKuserhandle_t*/ nint          handle   ,
       StreamCBType         func     );
    /// <summary>
    /// Returns a plain int rather than a rescode, and set_Stream does not pass that result through
    /// handle_res.
    /// </summary>
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern int MSK_XX_unlinkfuncfromenvstream( /*MSKtask_t*/ 
     nint           task      , 
     streamtype whichstream  );
    /// <summary>
    /// usrmemlog is marshalled as an ANSI C string. The parameterless constructors pass null here.
    /// </summary>
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_makeenv( /*MSKenv_t*/ out nint env,
                                        [MarshalAs(UnmanagedType.LPStr)] string usrmemlog);
    /// <summary>
    /// Releases a block allocated by the native library. computesparsecholesky uses it to free each
    /// output buffer after copying it.
    /// </summary>
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    unsafe private static extern void MSK_XX_freeenv( /*MSKenv_t*/ 
             /*MSKuserhandle_t*/ nint   env      , 
     /*void*/ void* mem      );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_getresponseclass(rescode r,/*MSKrescodetype_enum*/ out rescodetype rc);
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_deleteenv(/*MSKenv_t*/ ref nint env );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_axpy( /*MSKenv_t*/ 
     nint              env       , 
     /*MSKidxt*/ int n         , 
     /*MSKrealt*/ double alpha     , 
     /*MSKrealt*/ double[] x       , 
     /*MSKrealt*/ double[] y       );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_checkinall( /*MSKenv_t*/ nint env );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_checkinlicense( /*MSKenv_t*/ 
      nint   env     , 
      feature feature );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_checkoutlicense( /*MSKenv_t*/ 
      nint   env     , 
      feature feature );
    /// <summary>
    /// The native routine allocates the six pointer outputs itself. The caller must copy each one
    /// and release it with MSK_XX_freeenv.
    /// </summary>
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    unsafe private static extern rescode MSK_XX_computesparsecholesky( /*MSKenv_t*/ 
     nint   env        , 
     /*MSKint32t*/ int numthreads  , 
     /*MSKint32t*/ int ordermethod , 
     /*MSKrealt*/ double tolsingular , 
     /*MSKidxt*/ int n          , 
     [In, Out] /*MSKint32t*/ int[] anzc       , 
     /*MSKint64t*/ long[] aptrc      , 
     /*MSKidxt*/ int[] asubc      , 
     /*MSKrealt*/ double[] avalc      , 
     /*MSKidxt*/ 
     out int* perm     , 
     /*MSKrealt*/ 
     out double* diag     , 
     /*MSKidxt*/ 
     out int* lnzc     , 
     /*MSKint64t*/ 
     out long* lptrc    , 
     /*MSKint64t*/ out long lensubnval ,
     /*MSKidxt*/ 
     out int* lsubc     , 
     /*MSKrealt*/ 
     out double* lvalc    );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_dot( /*MSKenv_t*/ 
     nint     env       , 
     /*MSKidxt*/ int       n         , 
     /*MSKrealt*/ double[]   x         , 
     /*MSKrealt*/ double[]   y         , 
     out /*MSKrealt*/ double     xty       );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_echointro( /*MSKenv_t*/ 
      nint   env     , 
      /*MSKint32t*/ int longver );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_expirylicenses ( /*MSKenv_t*/ 
          nint   env    , 
          /*MSKint64t*/ 
          out long expiry );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_gemm( /*MSKenv_t*/ 
     nint      env    , 
     transpose transa, 
     transpose transb, 
     /*MSKidxt*/ int       m      , 
     /*MSKidxt*/ int       n      , 
     /*MSKidxt*/ int       k      , 
     /*MSKrealt*/ double    alpha  , 
     /*MSKrealt*/ double[]    a      , 
     /*MSKrealt*/ double[]    b      , 
     /*MSKrealt*/ double    beta   , 
     /*MSKrealt*/ [In, Out] double[]    c      );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_gemv( /*MSKenv_t*/ 
     nint      env    , 
     transpose transa , 
     /*MSKidxt*/ int       m      , 
     /*MSKidxt*/ int       n      , 
     /*MSKrealt*/ double    alpha  , 
     /*MSKrealt*/ double[]    a      , 
     /*MSKrealt*/ double[]    x      , 
     /*MSKrealt*/ double    beta   , 
     /*MSKrealt*/ [In, Out] double[]    y      );
    /// <summary>
    /// Writes into caller-supplied byte buffers. The managed wrappers pass 1024-byte arrays.
    /// </summary>
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    unsafe private static extern rescode MSK_XX_getbuildinfo(
      /*char*//*MSKCONST*/  byte[] buildstate, 
      /*char*/ byte[] builddate  );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    unsafe private static extern rescode MSK_XX_getcodedesc( /*MSKrescodeenum*/ 
                rescode    code   , 
                /*char*/ byte[] symname, 
                /*char*/ byte[] str    );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_getversion( 
         out /*MSKint32t*/ int major   , 
         out /*MSKint32t*/ int minor   , 
         out /*MSKint32t*/ int revision );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_licensecleanup();
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_linkfiletoenvstream( /*MSKenv_t*/ 
                nint   env       , 
                streamtype whichstream, 
                /*MSKCONST*/ /*char * */byte[] filename  , 
                /*MSKint32t*/  int append    );
    /// <summary>
    /// trmcode and rcode are marked [Out] so the codes written by the native routine are copied
    /// back into the managed arrays.
    /// </summary>
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_optimizebatch( /*MSKenv_t*/ 
     nint       env        , 
     /*MSKint32t*/  int israce     , 
     /*MSKrealt*/  double maxtime    , 
     /*MSKint32t*/  int numthreads , 
     /*MSKidxt*/   long numtask   , 
     /*MSKCONST*/  /*MSKtask_t*/ nint[]     task       ,
     [Out] /*MSKrescodeenum*/  rescode[]       trmcode    , 
     [Out] /*MSKrescodeenum*/  rescode[]       rcode      );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_potrf( /*MSKenv_t*/ 
     nint       env  , 
     uplo       uplo , 
     /*MSKidxt*/ int       n    , 
     [In, Out] /*MSKrealt*/ double[]   a    );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_putlicensecode( /*MSKenv_t*/ 
      nint      env , 
      /*MKint32t*/ int[] code);
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_putlicensedebug( /*MSKenv_t*/ 
       nint   env      , 
       /*MSKint32t*/ int licdebug  );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_putlicensepath( /*MSKenv_t*/ nint env,
                                               /*MSKCONST*/ /*char * */byte[]  licensepath);
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_putlicensewait ( /*MSKenv_t*/ 
           nint   env    , 
           /*MSKint32t*/ int licwait );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_resetexpirylicenses( /*MSKenv_t*/ nint env );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_sparsetriangularsolvedense( /*MSKenv_t*/ 
     nint    env       , 
     transpose       transposed, 
     /*MSKidxt*/ int      n         , 
     /*MSKint32t*/ int[]  lnzc      , 
     /*MSKint64t*/ long[]  lptrc     , 
     /*MSKint64t*/ long   lensubnval , 
     /*MSKint32t*/ int[]  lsubc     , 
     /*MSKrealt*/ double[]  lvalc     , 
     /*MSKrealt*/ [In, Out] double[]  b         );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_syeig( /*MSKenv_t*/ 
     nint env  , 
     uplo uplo , 
     /*MSKidxt*/ int n    , 
     /*MSKrealt*/ double [] a    , 
     /*MSKrealt*/ [Out] double [] w    );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_syevd( /*MSKenv_t*/ 
     nint env  , 
     uplo uplo , 
     /*MSKidxt*/ int n    , 
     /*MSKrealt*/ double [] a    , 
     /*MSKrealt*/ [Out] double [] w    );
    [DllImport ("mosekxx12_0", CharSet = CharSet.Unicode)]
    private static extern rescode MSK_XX_syrk( /*MSKenv_t*/ 
     nint      env    , 
     uplo      uplo   , 
     transpose trans  , 
     /*MSKidxt*/ int       n      , 
     /*MSKidxt*/ int       k      , 
     /*MSKrealt*/ double    alpha  , 
     /*MSKrealt*/  double[]  a      , 
     /*MSKrealt*/ double    beta   , 
     /*MSKrealt*/ [In, Out] double[]  c      );

    public nint Native {
      get { return native_env; }
    }
    /// <summary>
    /// Static so the one delegate instance serves every stream and every environment; the target is
    /// recovered from the handle instead. A collected target gives a null Target and the message is
    /// dropped. All exceptions are swallowed so none propagate into the native caller.
    /// </summary>
    unsafe static private void _streamCB(nint handle, byte* msg) {
      try {
        Stream s = (Stream)((GCHandle)handle).Target;
        if (s != null) s.streamCB(Utils.UTF8_to_String(msg));
      } catch (System.Exception) {
      }
    }
    /// <summary>
    /// Returns null when no Stream is linked for that slot. Any value outside the four slots throws
    /// IndexOutOfRangeException.
    /// </summary>
    public Stream get_Stream(streamtype which) {
      return strmCB[(int)which];
    }
    /// <summary>
    /// Replaces the Stream for one slot. Any existing link is first unlinked natively, then its
    /// weak handle is freed, then the new Stream is stored and linked. For example, if
    /// set_Stream(log, s2) runs while s1 is linked, s1 is unlinked, its handle freed, and a new
    /// weak handle for s2 is allocated and linked. Passing null only unlinks. With native_env 0 the
    /// Stream is recorded but not linked to the native side.
    /// </summary>
    unsafe public void set_Stream(streamtype which,Stream s) {
      int whint = (int)which;

      if (strmCB[whint] != null) {
        MSK_XX_unlinkfuncfromenvstream(native_env,which);
        strmCB[whint] = null;
        // Freed only after the native side has been unlinked, so no callback can arrive carrying a
        // freed handle.
        strmHandle[whint].Free();
      }

      if (s != null) {
        strmCB[whint] = s;
        strmHandle[whint] = GCHandle.Alloc(s, GCHandleType.Weak);

        // A global-environment instance has no native handle to link to, so only the managed
        // bookkeeping is kept.
        if (native_env != 0) {
          MSK_XX_linkfunctoenvstream(native_env,which, (nint)strmHandle[whint],
             (StreamCBType)strmFuncHandle.Target);
        }
      }
    }
    /// <summary>
    /// Asks the native library for the response class of a non-ok code. err maps to Error, while
    /// both trm and wrn map to Warning. An ok class, or any class not listed, returns without
    /// throwing.
    /// </summary>
    static void handle_res(rescode res) {
      rescodetype rc = rescodetype.ok;

      if (res != rescode.ok) {
        MSK_XX_getresponseclass(res,out rc);
        switch (rc) {
          case rescodetype.ok: return;
          case rescodetype.err: throw new Error(res, null);
          case rescodetype.trm: throw new Warning(res, null);
          case rescodetype.wrn: throw new Warning(res, null);
        } /* switch */
      }
    }

    /// <summary>
    /// The three shorter constructors forward to the two-argument constructor with null log file
    /// and/or globalenv false.
    /// </summary>
    public Env() : this(null,false) { }
    public Env(string dbgfile) : this(dbgfile,false) { }
    public Env(bool globalenv) : this(null,globalenv) { }
    /// <summary>
    /// When globalenv is false, creates a native environment and throws through handle_res if that
    /// fails; in that case no GCHandles have been allocated yet. The delegate handle and both
    /// arrays must exist before set_Stream runs, because set_Stream reads them. The constructor
    /// ends by attaching a StreamPrinter to the log stream.
    /// </summary>
    unsafe public Env(string dbgfile,bool globalenv) {
      native_env = 0;

      if (!globalenv) {
        handle_res(MSK_XX_makeenv(out native_env,
                   dbgfile));
      }

      // Allocated once per instance; set_Stream casts its Target back to StreamCBType for each
      // link.
      strmFuncHandle = GCHandle.Alloc(new StreamCBType(_streamCB));
      strmCB    = new Stream[4]{ null, null, null, null };
      strmHandle = new GCHandle[4];
      set_Stream(streamtype.log,new StreamPrinter(false));
    }
    /// <summary>
    /// When a native environment exists, all four streams are unlinked and their handles freed, and
    /// only after that is the delegate handle released. This order means the native side holds no
    /// pointer to the delegate once it may be collected. MSK_XX_deleteenv runs in every case, takes
    /// the handle by ref, and its result is not checked.
    /// </summary>
    unsafe public void Dispose() {
      if (native_env != 0) {
        set_Stream(streamtype.log,null);
        set_Stream(streamtype.err,null);
        set_Stream(streamtype.msg,null);
        set_Stream(streamtype.wrn,null);
        strmFuncHandle.Free();
      }
      MSK_XX_deleteenv(ref native_env);
    }
    /// <summary>
    /// Both x and y must be non-null with exactly n elements. A length mismatch first prints the
    /// pair to the console; for example, n = 3 with x.Length = 4 prints "length : 4 / 3" and then
    /// throws. y is passed to the native routine as the array it updates.
    /// </summary>
    public void axpy
    (
        int n,
        double alpha,
        double[] x,
        double[] y) {

      if(null == x)
        throw new ArrayLengthException ("axpy", "x");

      if (null != x && x.Length != n) {
        Console.WriteLine("length : {0} / {1}", x.Length, n);
        throw new ArrayLengthException ("axpy", "x");
      }

      if(null == y)
        throw new ArrayLengthException ("axpy", "y");

      if (null != y && y.Length != n) {
        Console.WriteLine("length : {0} / {1}", y.Length, n);
        throw new ArrayLengthException ("axpy", "y");
      }

      handle_res(MSK_XX_axpy(native_env,
        n,
        alpha,
        x,
        y));

    }
    /// <summary>
    /// Takes no arrays; the native result goes straight to handle_res.
    /// </summary>
    public void checkinall()
    {

        handle_res(MSK_XX_checkinall(native_env));

    }

    /// <summary>
    /// Passes the feature value to the native check-in call and converts a failing result into an
    /// exception.
    /// </summary>
    public void checkinlicense
         (feature feature)
    {

        handle_res(MSK_XX_checkinlicense(native_env,
          feature));

    }

    /// <summary>
    /// Passes the feature value to the native check-out call. An error or warning class result
    /// raises Error or Warning.
    /// </summary>
    public void checkoutlicense
         (feature feature)
    {

        handle_res(MSK_XX_checkoutlicense(native_env,
          feature));

    }

    /// <summary>
    /// n is the larger of the anzc and aptrc lengths, and both must then equal it. asubc and avalc
    /// are checked only for null. On return, perm, diag, lnzc and lptrc have n entries, while lsubc
    /// and lvalc have lensubnval entries. If handle_res throws, no copying or freeing happens.
    /// </summary>
    unsafe public void computesparsecholesky
    (
        int numthreads,
        int ordermethod,
        double tolsingular,
        int[] anzc,
        long[] aptrc,
        int[] asubc,
        double[] avalc,
        out int[] perm,
        out double[] diag,
        out int[] lnzc,
        out long[] lptrc,
        out long lensubnval,
        out int[] lsubc,
        out double[] lvalc) {

      // With anzc.Length 3 and aptrc.Length 4, n is 4 and anzc fails the check. A null anzc with
      // aptrc.Length 3 gives n = 3, passes the pair checks, and is then rejected by the null
      // check.
      int n = Math.Max((anzc == null) ? 0 : anzc.Length,(aptrc == null) ? 0 : aptrc.Length);

      if (null != anzc && anzc.Length != n) {
        throw new ArrayLengthException ("computesparsecholesky", "anzc,aptrc");
      }

      if (null != aptrc && aptrc.Length != n) {
        throw new ArrayLengthException ("computesparsecholesky", "anzc,aptrc");
      }

      if(null == anzc)
        throw new ArrayLengthException ("computesparsecholesky", "anzc");

      if(null == aptrc)
        throw new ArrayLengthException ("computesparsecholesky", "aptrc");

      if(null == asubc)
        throw new ArrayLengthException ("computesparsecholesky", "asubc");

      if(null == avalc)
        throw new ArrayLengthException ("computesparsecholesky", "avalc");

      unsafe {
        int* a0;
        double* a1;
        int* a2;
        long* a3;
        int* a4;
        double* a5;
        // The native call fills six freshly allocated buffers plus lensubnval, which sizes the
        // last two.
        handle_res(MSK_XX_computesparsecholesky(native_env,
          numthreads,
          ordermethod,
          tolsingular,
          n,
          anzc,
          aptrc,
          asubc,
          avalc,
          out a0,
          out a1,
          out a2,
          out a3,
          out lensubnval,
          out a4,
          out a5));
        // Each native buffer is copied into a managed array and freed immediately afterwards. A
        // pointer must not be read after its MSK_XX_freeenv call.
        perm = new int[n];
        for(int i = 0; i < n; ++i)
          perm[i] = a0[i];
        MSK_XX_freeenv(native_env,a0);
        diag = new double[n];
        for(int i = 0; i < n; ++i)
          diag[i] = a1[i];
        MSK_XX_freeenv(native_env,a1);
        lnzc = new int[n];
        for(int i = 0; i < n; ++i)
          lnzc[i] = a2[i];
        MSK_XX_freeenv(native_env,a2);
        lptrc = new long[n];
        for(int i = 0; i < n; ++i)
          lptrc[i] = a3[i];
        MSK_XX_freeenv(native_env,a3);
        // lensubnval is a long. The array size accepts a long, and the int loop index is widened
        // for the comparison.
        lsubc = new int[lensubnval];
        for(int i = 0; i < lensubnval; ++i)
          lsubc[i] = a4[i];
        MSK_XX_freeenv(native_env,a4);
        lvalc = new double[lensubnval];
        for(int i = 0; i < lensubnval; ++i)
          lvalc[i] = a5[i];
        MSK_XX_freeenv(native_env,a5);
      }

    }

    /// <summary>
    /// Same validation, native call and copy-then-free sequence as the out-parameter overload. The
    /// results are returned in the tuple order perm, diag, lnzc, lptrc, lensubnval, lsubc, lvalc.
    /// </summary>
    unsafe public (int[],double[],int[],long[],long,int[],double[])
                          computesparsecholesky
    (
        int numthreads,
        int ordermethod,
        double tolsingular,
        int[] anzc,
        long[] aptrc,
        int[] asubc,
        double[] avalc) {

      int n = Math.Max((anzc == null) ? 0 : anzc.Length,(aptrc == null) ? 0 : aptrc.Length);

      if (null != anzc && anzc.Length != n) {
        throw new ArrayLengthException ("computesparsecholesky", "anzc,aptrc");
      }

      if (null != aptrc && aptrc.Length != n) {
        throw new ArrayLengthException ("computesparsecholesky", "anzc,aptrc");
      }

      if(null == anzc)
        throw new ArrayLengthException ("computesparsecholesky", "anzc");

      if(null == aptrc)
        throw new ArrayLengthException ("computesparsecholesky", "aptrc");

      if(null == asubc)
        throw new ArrayLengthException ("computesparsecholesky", "asubc");

      if(null == avalc)
        throw new ArrayLengthException ("computesparsecholesky", "avalc");

      int[] perm;
      double[] diag;
      int[] lnzc;
      long[] lptrc;
      long lensubnval;
      int[] lsubc;
      double[] lvalc;

      unsafe {
        int* a0;
        double* a1;
        int* a2;
        long* a3;
        int* a4;
        double* a5;
        handle_res(MSK_XX_computesparsecholesky(native_env,
          numthreads,
          ordermethod,
          tolsingular,
          n,
          anzc,
          aptrc,
          asubc,
          avalc,
          out a0,
          out a1,
          out a2,
          out a3,
          out lensubnval,
          out a4,
          out a5));
        perm = new int[n];
        for(int i = 0; i < n; ++i)
          perm[i] = a0[i];
        MSK_XX_freeenv(native_env,a0);
        diag = new double[n];
        for(int i = 0; i < n; ++i)
          diag[i] = a1[i];
        MSK_XX_freeenv(native_env,a1);
        lnzc = new int[n];
        for(int i = 0; i < n; ++i)
          lnzc[i] = a2[i];
        MSK_XX_freeenv(native_env,a2);
        lptrc = new long[n];
        for(int i = 0; i < n; ++i)
          lptrc[i] = a3[i];
        MSK_XX_freeenv(native_env,a3);
        lsubc = new int[lensubnval];
        for(int i = 0; i < lensubnval; ++i)
          lsubc[i] = a4[i];
        MSK_XX_freeenv(native_env,a4);
        lvalc = new double[lensubnval];
        for(int i = 0; i < lensubnval; ++i)
          lvalc[i] = a5[i];
        MSK_XX_freeenv(native_env,a5);
      }

      return
     (perm,diag,lnzc,lptrc,lensubnval,lsubc,lvalc);

    }
    /// <summary>
    /// x and y must both have exactly n elements; the scalar result arrives through xty.
    /// </summary>
    public void dot
    (
    int n,
    double[] x,
    double[] y,
    out double xty)
    {

      if(null == x)
        throw new ArrayLengthException ("dot", "x");

      if (null != x && x.Length != n) {
        Console.WriteLine("length : {0} / {1}", x.Length, n);
        throw new ArrayLengthException ("dot", "x");
      }

      if(null == y)
        throw new ArrayLengthException ("dot", "y");

      if (null != y && y.Length != n) {
        Console.WriteLine("length : {0} / {1}", y.Length, n);
        throw new ArrayLengthException ("dot", "y");
      }

        handle_res(MSK_XX_dot(native_env,
          n,
          x,
          y,
          out xty));

    }

    /// <summary>
    /// Same checks as the out overload, but the native scalar result is returned directly.
    /// </summary>
    public double dot
    (
    int n,
    double[] x,
    double[] y)
    {

      if(null == x)
        throw new ArrayLengthException ("dot", "x");

      if (null != x && x.Length != n) {
        Console.WriteLine("length : {0} / {1}", x.Length, n);
        throw new ArrayLengthException ("dot", "x");
      }

      if(null == y)
        throw new ArrayLengthException ("dot", "y");

      if (null != y && y.Length != n) {
        Console.WriteLine("length : {0} / {1}", y.Length, n);
        throw new ArrayLengthException ("dot", "y");
      }

        double xty;handle_res(MSK_XX_dot(native_env,
          n,
          x,
          y,
          out xty));

    return xty;

    }
    /// <summary>
    /// longver is passed to the native routine unchanged as an int.
    /// </summary>
    public void echointro
         (int longver)
    {

        handle_res(MSK_XX_echointro(native_env,
          longver));

    }

    /// <summary>
    /// The native routine writes expiry, and handle_res raises Error or Warning on a non-ok code.
    /// </summary>
    public void expirylicenses
         (out long expiry)
    {

        handle_res(MSK_XX_expirylicenses(native_env,
          out expiry));

    }

    /// <summary>
    /// Returns the value written by the native call instead of using an out parameter.
    /// </summary>
    public long expirylicenses()
    {
      long expiry;
        handle_res(MSK_XX_expirylicenses(native_env,
          out expiry));

    return expiry;

    }
    /// <summary>
    /// Sizes are fixed regardless of transa and transb: a holds m*k, b holds k*n and c holds m*n
    /// values. For example, m = 2, n = 3 and k = 4 need lengths 8, 12 and 6. c is [In, Out], so the
    /// native result is copied back into it.
    /// </summary>
    public void gemm
    (
    transpose transa,
    transpose transb,
    int m,
    int n,
    int k,
    double alpha,
    double[] a,
    double[] b,
    double beta,
    double[] c)
    {

      if(null == a)
        throw new ArrayLengthException ("gemm", "a");

      if (null != a && a.Length != m*k) {
        Console.WriteLine("length : {0} / {1}", a.Length, m*k);
        throw new ArrayLengthException ("gemm", "a");
      }

      if(null == b)
        throw new ArrayLengthException ("gemm", "b");

      if (null != b && b.Length != k*n) {
        Console.WriteLine("length : {0} / {1}", b.Length, k*n);
        throw new ArrayLengthException ("gemm", "b");
      }

      if(null == c)
        throw new ArrayLengthException ("gemm", "c");

      if (null != c && c.Length != m*n) {
        Console.WriteLine("length : {0} / {1}", c.Length, m*n);
        throw new ArrayLengthException ("gemm", "c");
      }

        handle_res(MSK_XX_gemm(native_env,
          transa,
          transb,
          m,
          n,
          k,
          alpha,
          a,
          b,
          beta,
          c));

    }
    /// <summary>
    /// a must hold n*m values. Vector lengths depend on transa. With underlying value 0, x needs n
    /// entries and y needs m. Otherwise the two are swapped. For example, m = 2 and n = 3 need x of
    /// 3 and y of 2 untransposed, and x of 2 and y of 3 otherwise.
    /// </summary>
    public void gemv
    (
    transpose transa,
    int m,
    int n,
    double alpha,
    double[] a,
    double[] x,
    double beta,
    double[] y)
    {

      if(null == a)
        throw new ArrayLengthException ("gemv", "a");

      if (null != a && a.Length != n*m) {
        Console.WriteLine("length : {0} / {1}", a.Length, n*m);
        throw new ArrayLengthException ("gemv", "a");
      }

      if(null == x)
        throw new ArrayLengthException ("gemv", "x");

      if (null != x) {
        
        if (x.Length != (transa == 0 ? n : m)) {
          Console.WriteLine("length : {0} / {1}", x.Length, (transa == 0 ? n : m));
          throw new ArrayLengthException ("gemv", "x");
        }
      }

      if(null == y)
        throw new ArrayLengthException ("gemv", "y");

      if (null != y) {
        
        if (y.Length != (transa == 0 ? m : n)) {
          Console.WriteLine("length : {0} / {1}", y.Length, (transa == 0 ? m : n));
          throw new ArrayLengthException ("gemv", "y");
        }
      }

        handle_res(MSK_XX_gemv(native_env,
          transa,
          m,
          n,
          alpha,
          a,
          x,
          beta,
          y));

    }
    /// <summary>
    /// Static, so it needs no environment instance. Both builders are cleared and refilled with the
    /// decoded 1024-byte buffers, and a null builder throws only after the native call has run.
    /// </summary>
    unsafe static public void getbuildinfo

    (
      StringBuilder buildstate,
      StringBuilder builddate)
    {
      
    
      {
        byte[] buildstate_tmp = new byte[1024];
        byte[] builddate_tmp = new byte[1024];
        handle_res(MSK_XX_getbuildinfo(buildstate_tmp,
          builddate_tmp
        ));
        buildstate.Length = 0;
        buildstate.Append(Utils.UTF8_to_String(buildstate_tmp));
        builddate.Length = 0;
        builddate.Append(Utils.UTF8_to_String(builddate_tmp));
      }

    }

    /// <summary>
    /// Same native call as the StringBuilder overload, with the two decoded strings returned as a
    /// tuple.
    /// </summary>
    static public (string,string)  getbuildinfo()
    {
      string buildstate;
      string builddate;
    
      {
        byte[] buildstate_tmp = new byte[1024];
        byte[] builddate_tmp = new byte[1024];
        handle_res(MSK_XX_getbuildinfo(buildstate_tmp,
          builddate_tmp));
        buildstate = Utils.UTF8_to_String(buildstate_tmp);
        builddate = Utils.UTF8_to_String(builddate_tmp);
      }
    return (buildstate,builddate);

    }

    /// <summary>
    /// Static lookup for a result code. The symbol name and description are decoded from 1024-byte
    /// buffers into the supplied builders, which are cleared first.
    /// </summary>
    unsafe static public void getcodedesc

    (
      rescode code,
      StringBuilder symname,
      StringBuilder str)
    {
      
    
      {
        byte[] symname_tmp = new byte[1024];
        byte[] str_tmp = new byte[1024];
        handle_res(MSK_XX_getcodedesc(code,
          symname_tmp,str_tmp
        ));
        symname.Length = 0;
        symname.Append(Utils.UTF8_to_String(symname_tmp));
        str.Length = 0;
        str.Append(Utils.UTF8_to_String(str_tmp));
      }

    }

    /// <summary>
    /// Returns the symbol name and description for code as a tuple instead of filling builders.
    /// </summary>
    static public (string,string)  getcodedesc
    (
    rescode code)
    {
      string symname;
      string str;
    
      {
        byte[] symname_tmp = new byte[1024];
        byte[] str_tmp = new byte[1024];
        handle_res(MSK_XX_getcodedesc(code,
          symname_tmp,str_tmp));
        symname = Utils.UTF8_to_String(symname_tmp);
        str = Utils.UTF8_to_String(str_tmp);
      }
    return (symname,str);

    }

    /// <summary>
    /// Static and environment-free; the three components are written directly into the out
    /// parameters.
    /// </summary>
    static public void getversion

    (
      out int major,
      out int minor,
      out int revision)
    {
        handle_res(MSK_XX_getversion(out major,
          out minor,
          out revision
        ));

    }

    /// <summary>
    /// Returns the same three components as a (major, minor, revision) tuple.
    /// </summary>
    static public (int,int,int)  getversion()
    {
      int major;
      int minor;
      int revision;
        handle_res(MSK_XX_getversion(out major,
          out minor,
          out revision));

    return (major,minor,revision);

    }

    /// <summary>
    /// Static call with no environment argument; its result goes through handle_res.
    /// </summary>
    static public void licensecleanup()
    {

        handle_res(MSK_XX_licensecleanup());

    }

    /// <summary>
    /// The filename is converted to UTF-8 bytes for the native call, and a null filename is
    /// rejected with ArrayLengthException. append is passed through as an int.
    /// </summary>
    public void linkfiletostream
      (
      streamtype whichstream,
      string filename,
      int append)
    {byte[] filename_tmp = null;
if (null != filename){
      filename_tmp = Utils.String_to_UTF8(filename);
 }

      if(null == filename)
        throw new ArrayLengthException ("linkfiletostream", "filename");

        handle_res(MSK_XX_linkfiletoenvstream(native_env,
          whichstream,
          filename_tmp,
          append
       ));

    }

    /// <summary>
    /// numtask is taken from task.Length, so trmcode and rcode must each have exactly that many
    /// entries. Each Task contributes its Native handle to a parallel nint array, and israce is
    /// sent as 1 or 0. The native routine writes one termination code and one result code per task.
    /// </summary>
    public void optimizebatch
    (
      bool israce,
      double maxtime,
      int numthreads,
      Task[] task,
      rescode[] trmcode,
      rescode[] rcode)
    {

      long numtask = (task == null) ? 0 : task.Length;

      if (null != task && task.Length != numtask) {
        throw new ArrayLengthException ("optimizebatch", "task");
      }

      if(null == task)
        throw new ArrayLengthException ("optimizebatch", "task");

      if (null != task && task.Length != numtask) {
        throw new ArrayLengthException ("optimizebatch", "task");
      }
      // A null element in task throws NullReferenceException here, before any native call.
      nint[] task_ = new nint[task.Length];
      if (null != task)
        for (int k = 0; k < task.Length; ++k)
          task_[k] = task[k].Native;

      if(null == trmcode)
        throw new ArrayLengthException ("optimizebatch", "trmcode");

      if (null != trmcode && trmcode.Length != numtask) {
        throw new ArrayLengthException ("optimizebatch", "trmcode");
      }

      if(null == rcode)
        throw new ArrayLengthException ("optimizebatch", "rcode");

      if (null != rcode && rcode.Length != numtask) {
        throw new ArrayLengthException ("optimizebatch", "rcode");
      }

        handle_res(MSK_XX_optimizebatch(native_env,
          israce ? 1 : 0,
          maxtime,
          numthreads,
          numtask,
          task_,
          trmcode,
          rcode));

    }
    /// <summary>
    /// Allocates trmcode and rcode with one slot per task, runs the same batch call, and returns
    /// both arrays.
    /// </summary>
    public (rescode[],rescode[])  optimizebatch
    (
    bool israce,
    double maxtime,
    int numthreads,
    Task[] task)
    {

      long numtask = (task == null) ? 0 : task.Length;

      if (null != task && task.Length != numtask) {
        throw new ArrayLengthException ("optimizebatch", "task");
      }

      if(null == task)
        throw new ArrayLengthException ("optimizebatch", "task");

      if (null != task && task.Length != numtask) {
        throw new ArrayLengthException ("optimizebatch", "task");
      }
      nint[] task_ = new nint[task.Length];
      if (null != task)
        for (int k = 0; k < task.Length; ++k)
          task_[k] = task[k].Native;
      rescode[] trmcode = new rescode[numtask];
      rescode[] rcode = new rescode[numtask];
        handle_res(MSK_XX_optimizebatch(native_env,
          israce ? 1 : 0,
          maxtime,
          numthreads,
          numtask,
          task_,
          trmcode,
          rcode));

    return (trmcode,rcode);

    }
    /// <summary>
    /// a must be n*n values. It is [In, Out], so the native routine's output replaces its contents.
    /// </summary>
    public void potrf

    (uplo uplo, int n, double[] a)
    {

      if(null == a)
        throw new ArrayLengthException ("potrf", "a");

      if (a.Length != n*n) {
        Console.WriteLine("length : {0} / {1}", a.Length, n*n);
        throw new ArrayLengthException ("potrf", "a");
      }

        handle_res(MSK_XX_potrf(native_env,
          uplo,
          n,
          a
        ));

    }
    /// <summary>
    /// A null code array is passed to the native call as is. A non-null array must have exactly 21
    /// elements.
    /// </summary>
    public void putlicensecode
         (int[] code)
    {
      if(null != code && 21 != code.Length) {
        Console.WriteLine("length : {0} / {1}",code.Length,21);
        throw new ArrayLengthException ("putlicensecode", "code");
      }
      handle_res(MSK_XX_putlicensecode ( native_env, 
       (int[])code));

    }

    /// <summary>
    /// licdebug is forwarded to the native setter as an int.
    /// </summary>
    public void putlicensedebug
         (int licdebug)
    {

        handle_res(MSK_XX_putlicensedebug(native_env,
          licdebug));

    }

    /// <summary>
    /// A null path is forwarded as a null byte array. Otherwise the path is sent as UTF-8 bytes.
    /// </summary>
    public void putlicensepath
         (string licensepath)
    {byte[] licensepath_tmp = null;
if (null != licensepath){
      licensepath_tmp = Utils.String_to_UTF8(licensepath);
 }
        handle_res(MSK_XX_putlicensepath(native_env,
          licensepath_tmp
        ));

    }

    /// <summary>
    /// licwait is forwarded to the native setter as an int.
    /// </summary>
    public void putlicensewait
         (int licwait)
    {

        handle_res(MSK_XX_putlicensewait(native_env,
          licwait));

    }
    /// <summary>
    /// Takes only the environment handle; the result goes through handle_res.
    /// </summary>
    public void resetexpirylicenses()
    {

        handle_res(MSK_XX_resetexpirylicenses(native_env));

    }
    /// <summary>
    /// Its parameters match the shape of the computesparsecholesky outputs. n is the largest of the
    /// b, lnzc and lptrc lengths, and each must equal it. lensubnval is the larger of the lsubc and
    /// lvalc lengths, and both must equal it. For example, lengths 3, 3, 3 and 5, 5 give n = 3 and
    /// lensubnval = 5. b is [In, Out], so the solution is written back into it.
    /// </summary>
    public void sparsetriangularsolvedense
    (
        transpose transposed,
        int[] lnzc,
        long[] lptrc,
        int[] lsubc,
        double[] lvalc,
        double[] b) {

      int n = Math.Max(Math.Max((b == null) ? 0 : b.Length,(lnzc == null) ? 0 : lnzc.Length),(lptrc == null) ? 0 : lptrc.Length);

      if (null != b && b.Length != n) {
        throw new ArrayLengthException ("sparsetriangularsolvedense", "b,lnzc,lptrc");
      }

      if (null != lnzc && lnzc.Length != n) {
        throw new ArrayLengthException ("sparsetriangularsolvedense", "b,lnzc,lptrc");
      }

      if (null != lptrc && lptrc.Length != n) {
        throw new ArrayLengthException ("sparsetriangularsolvedense", "b,lnzc,lptrc");
      }

      if(null == lnzc)
        throw new ArrayLengthException ("sparsetriangularsolvedense", "lnzc");

      if (lnzc.Length != n) {
        Console.WriteLine("length : {0} / {1}", lnzc.Length, n);
        throw new ArrayLengthException ("sparsetriangularsolvedense", "lnzc");
      }

      if(null == lptrc)
        throw new ArrayLengthException ("sparsetriangularsolvedense", "lptrc");

      if (lptrc.Length != n) {
        Console.WriteLine("length : {0} / {1}", lptrc.Length, n);
        throw new ArrayLengthException ("sparsetriangularsolvedense", "lptrc");
      }

      long lensubnval = Math.Max((lsubc == null) ? 0 : lsubc.Length,(lvalc == null) ? 0 : lvalc.Length);

      if (null != lsubc && lsubc.Length != lensubnval) {
        throw new ArrayLengthException ("sparsetriangularsolvedense", "lsubc,lvalc");
      }

      if (null != lvalc && lvalc.Length != lensubnval) {
        throw new ArrayLengthException ("sparsetriangularsolvedense", "lsubc,lvalc");
      }

      if(null == lsubc)
        throw new ArrayLengthException ("sparsetriangularsolvedense", "lsubc");

      if (lsubc.Length != lensubnval) {
        Console.WriteLine("length : {0} / {1}", lsubc.Length, lensubnval);
        throw new ArrayLengthException ("sparsetriangularsolvedense", "lsubc");
      }

      if(null == lvalc)
        throw new ArrayLengthException ("sparsetriangularsolvedense", "lvalc");

      if (lvalc.Length != lensubnval) {
        Console.WriteLine("length : {0} / {1}", lvalc.Length, lensubnval);
        throw new ArrayLengthException ("sparsetriangularsolvedense", "lvalc");
      }

      if(null == b)
        throw new ArrayLengthException ("sparsetriangularsolvedense", "b");

      if (b.Length != n) {
        Console.WriteLine("length : {0} / {1}", b.Length, n);
        throw new ArrayLengthException ("sparsetriangularsolvedense", "b");
      }

        handle_res(MSK_XX_sparsetriangularsolvedense(native_env,
          transposed,
          n,
          lnzc,
          lptrc,
          lensubnval,
          lsubc,
          lvalc,
          b));

    }
    /// <summary>
    /// a must hold n*n values and w exactly n. w is [Out], so the values the native routine writes
    /// are copied back.
    /// </summary>
    public void syeig

    (uplo uplo, int n, double[] a, double[] w)
    {

      if(null == a)
        throw new ArrayLengthException ("syeig", "a");

      if (a.Length != n*n) {
        Console.WriteLine("length : {0} / {1}", a.Length, n*n);
        throw new ArrayLengthException ("syeig", "a");
      }

      if(null == w)
        throw new ArrayLengthException ("syeig", "w");

      if (w.Length != n) {
        Console.WriteLine("length : {0} / {1}", w.Length, n);
        throw new ArrayLengthException ("syeig", "w");
      }

        handle_res(MSK_XX_syeig(native_env,
          uplo,
          n,
          a,
          w
        ));

    }

    /// <summary>
    /// Allocates w with n entries itself and returns it after the native call.
    /// </summary>
    public double[] syeig(uplo uplo, int n, double[] a)
    {

      if(null == a)
        throw new ArrayLengthException ("syeig", "a");

      if (a.Length != n*n) {
        Console.WriteLine("length : {0} / {1}", a.Length, n*n);
        throw new ArrayLengthException ("syeig", "a");
      }
        double[] w = new double[n];
        handle_res(MSK_XX_syeig(native_env,
          uplo,
          n,
          a,
          w
        ));

    return w;

    }
    /// <summary>
    /// Same size rules as syeig: a holds n*n values and w holds n, with w receiving the native
    /// output.
    /// </summary>
    public void syevd

    (uplo uplo, int n, double[] a, double[] w)
    {

      if(null == a)
        throw new ArrayLengthException ("syevd", "a");

      if (a.Length != n*n) {
        Console.WriteLine("length : {0} / {1}", a.Length, n*n);
        throw new ArrayLengthException ("syevd", "a");
      }

      if(null == w)
        throw new ArrayLengthException ("syevd", "w");

      if (w.Length != n) {
        Console.WriteLine("length : {0} / {1}", w.Length, n);
        throw new ArrayLengthException ("syevd", "w");
      }

        handle_res(MSK_XX_syevd(native_env,
          uplo,
          n,
          a,
          w
        ));

    }

    /// <summary>
    /// Allocates an n-element w, fills it through the native call and returns it.
    /// </summary>
    public double[] syevd(uplo uplo, int n, double[] a)
    {

      if(null == a)
        throw new ArrayLengthException ("syevd", "a");

      if (a.Length != n*n) {
        Console.WriteLine("length : {0} / {1}", a.Length, n*n);
        throw new ArrayLengthException ("syevd", "a");
      }
        double[] w = new double[n];
        handle_res(MSK_XX_syevd(native_env,
          uplo,
          n,
          a,
          w
        ));

    return w;

    }
    /// <summary>
    /// Sizes are fixed whatever trans is: a must hold n*k values and c must hold n*n. c is [In,
    /// Out], so the native result is copied back into it.
    /// </summary>
    public void syrk
    (
    uplo uplo,
    transpose trans,
    int n,
    int k,
    double alpha,
    double[] a,
    double beta,
    double[] c)
    {

      if(null == a)
        throw new ArrayLengthException ("syrk", "a");

      if (a.Length != n*k) {
        Console.WriteLine("length : {0} / {1}", a.Length, n*k);
        throw new ArrayLengthException ("syrk", "a");
      }

      if(null == c)
        throw new ArrayLengthException ("syrk", "c");

      if (c.Length != n*n) {
        Console.WriteLine("length : {0} / {1}", c.Length, n*n);
        throw new ArrayLengthException ("syrk", "c");
      }

        handle_res(MSK_XX_syrk(native_env,
          uplo,
          trans,
          n,
          k,
          alpha,
          a,
          beta,
          c));

    }
  }
}
