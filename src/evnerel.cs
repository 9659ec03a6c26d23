/*
 * Converts between .NET strings and zero-terminated UTF-8 byte buffers, declares groups of named
 * integer constants, and defines the exception types of the evnerel namespace. The string
 * conversions append a zero byte when encoding and stop at the first zero byte when decoding, so
 * buffers move through them as C-style strings. Exceptions built from a rescode put the code's
 * name and integer value into their message.
 */
using System;
using System.Text;


namespace evnerel
{
    // Utility functions
    public class Utils
    {
        /// <summary>
        /// Returns a buffer one byte longer than the UTF-8 encoding of s, ending in a zero byte.
        /// "abc" gives 4 bytes; "é", which encodes as two bytes, gives 3.
        /// </summary>
        public static byte[] String_to_UTF8(string s)
        {
            System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
            byte[] _utf8 = new byte[utf8.GetByteCount(s) + 1];
            // GetByteCount and GetBytes use the same encoding, so Used equals the allocated length
            // minus one and points at the reserved last slot.
            int Used = utf8.GetBytes(s, 0, s.Length, _utf8, 0);
            _utf8[Used] = (byte)(0);
            return _utf8;
        }

        /// <summary>
        /// Decodes the bytes before the first zero byte and ignores everything after it. The array
        /// must contain a zero byte; otherwise the scan runs past its end and indexing throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string UTF8_to_String(byte[] b)
        {
            int i = 0;
            while (b[i] != (byte)0) ++i;
            Decoder dec = Encoding.UTF8.GetDecoder();
            // The char array is sized by GetCharCount over exactly i bytes. For bytes 61 62 63 00,
            // i is 3 and the result is "abc".
            char[] chars = new char[dec.GetCharCount(b, 0, i)];
            dec.GetChars(b, 0, i, chars, 0);

            return new string(chars);
        }

        /// <summary>
        /// Overload for native memory: returns the literal text "(null)" for a null pointer instead
        /// of throwing. The memory must be zero-terminated.
        /// </summary>
        public unsafe static string UTF8_to_String(byte* b)
        {
            if (b == null) return "(null)";
            int i = 0;
            while (b[i] != (byte)0) ++i;
            // Copies i bytes plus the terminator, so the array overload finds its zero at index i
            // and stops there.
            byte[] buf = new byte[i + 1];
            for (int j = 0; j < i + 1; ++j)
            {
                buf[j] = b[j];
            }
            return UTF8_to_String(buf);
        }
    }

    /// <summary>
    /// Like the classes that follow, this groups plain int constants rather than declaring an enum,
    /// so the values are passed and compared as ordinary ints.
    /// </summary>
    public class basindtype
    {
        public const int
        never = 0,
        always = 1,
        no_error = 2,
        if_feasible = 3;
    }

    public class iomode
    {
        public const int
        read = 0,
        write = 1,
        readwrite = 2;
    }

    public class branchdir
    {
        public const int
        free = 0,
        up = 1,
        down = 2,
        near = 3,
        far = 4,
        root_lp = 5,
        guided = 6,
        pseudocost = 7;
    }

    public class miqcqoreformmethod
    {
        public const int
        free = 0,
        none = 1,
        linearization = 2,
        eigen_val_method = 3,
        diag_sdp = 4,
        relax_sdp = 5;
    }

    public class miodatapermmethod
    {
        public const int
        none = 0,
        cyclic_shift = 1,
        random = 2;
    }

    public class miocontsoltype
    {
        public const int
        none = 0,
        root = 1,
        itg = 2,
        itg_rel = 3;
    }

    public class miomode
    {
        public const int
        ignored = 0,
        satisfied = 1;
    }

    public class mionodeseltype
    {
        public const int
        free = 0,
        first = 1,
        best = 2,
        pseudo = 3;
    }

    public class miovarseltype
    {
        public const int
        free = 0,
        pseudocost = 1,
        strong = 2;
    }

    public class mpsformat
    {
        public const int
        strict = 0,
        relaxed = 1,
        free = 2,
        cplex = 3;
    }

    public class onoffkey
    {
        public const int
        off = 0,
        on = 1;
    }

    public class optimizertype
    {
        public const int
        concurrent = 0,
        conic = 1,
        deprecated_intpnt = 2,
        dual_simplex = 3,
        free = 4,
        free_simplex = 5,
        intpnt = 6,
        mixed_int = 7,
        primal_dual_simplex = 8,
        primal_simplex = 9;
    }

    public class orderingtype
    {
        public const int
        free = 0,
        appminloc = 1,
        experimental = 2,
        try_graphpar = 3,
        force_graphpar = 4,
        none = 5;
    }

    public class presolvemode
    {
        public const int
        off = 0,
        on = 1,
        free = 2;
    }

    public class foldingmode
    {
        public const int
        off = 0,
        free = 1,
        force = 2;
    }

    public class fixingmethod
    {
        public const int
        perturb = 0,
        round = 1,
        round_and_perturb = 2,
        direct = 3;
    }

    public class scalingtype
    {
        public const int
        free = 0,
        none = 1;
    }

    public class scalingmethod
    {
        public const int
        pow2 = 0,
        free = 1;
    }

    public class sensitivitytype
    {
        public const int
        basis = 0;
    }

    public class simseltype
    {
        public const int
        free = 0,
        full = 1,
        ase = 2,
        devex = 3,
        se = 4,
        partial = 5;
    }

    public class solveform
    {
        public const int
        free = 0,
        primal = 1,
        dual = 2;
    }

    public class startpointtype
    {
        public const int
        free = 0,
        guess = 1,
        constant = 2;
    }

    public class value
    {
        public const int
        license_buffer_length = 21,
        max_str_len = 1024;
    }



    /* EvnerelException
     Just a type to differentiate Evnerel exceptions from others */
    public class EvnerelException : System.Exception
    {
        public EvnerelException(string msg) : base(msg) { }
        /// <summary>
        /// The parameterless form leaves the base message unset; ArrayLengthException uses it and
        /// supplies its text by overriding Message.
        /// </summary>
        public EvnerelException() { }
    }

    public class Exception : EvnerelException
    {
        /// <summary>
        /// Kept so callers can switch on Code instead of parsing the message text.
        /// </summary>
        protected rescode code;
        protected string msg;
        /// <summary>
        /// Example: a code named X with value 5 and msg "bad" gives "X(5): bad"; with a null msg
        /// the result is only "X". An empty but non-null msg still adds the "X(5): " prefix.
        /// </summary>
        static private string makemessage(rescode res, string msg)
        {
            if (msg != null)
                return res.ToString() + "(" + ((int)res).ToString() + "): " + msg;
            return res.ToString();
        }

        public Exception(rescode code, string msg) : base(makemessage(code, msg))
        {
            this.code = code;
            // The caller's text is stored unformatted; the formatted form lives only in the base
            // Message.
            this.msg = msg;
        }

        public rescode Code { get { return code; } }
        public string Name { get { return code.ToString(); } }
    }

    // Exception is thrown when an unrecoverable errors occurs in the Evnerel API
    public class Error : Exception
    {
        /// <summary>
        /// Passing null makes the message just the code name, with no number or colon.
        /// </summary>
        public Error(rescode _code) : base(_code, null) { }
        public Error(rescode _code, string msg) : base(_code, msg) { }
    }

    // Exception is thrown if a serious warning occurs.
    public class Warning : Exception
    {
        public Warning(rescode _code) : base(_code, null) { }
        public Warning(rescode _code, string msg) : base(_code, msg) { }
    }

    public class NullArrayException : EvnerelException
    {
        public NullArrayException(string msg) : base(msg) { }
    }

    public class ArrayLengthException : EvnerelException
    {
        /// <summary>
        /// These names are stored raw and formatted into text only when Message or ToString is
        /// read.
        /// </summary>
        private string _funcname;
        private string _parmname;

        public ArrayLengthException(string funcname, string parmname)
        {
            _funcname = funcname;
            _parmname = parmname;
        }
        /// <summary>
        /// ToString and Message return identical text, so logging either one shows both names and
        /// the stack trace. Before the exception is thrown, StackTrace is null, and string
        /// concatenation turns that into an empty tail after the newline.
        /// </summary>
        public override string ToString() { return "The array '" + _parmname + "' is too short in call to function '" + _funcname + "'\n" + this.StackTrace; }
        public override string Message { get { return "The array '" + _parmname + "' is too short in call to function '" + _funcname + "'\n" + this.StackTrace; } }
    }
}
