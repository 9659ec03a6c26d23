/*
 * Small console and file output helpers, two callback adapters and an exception type. Debug and
 * OutputFileStream follow the same pattern: each print method writes one value and returns the
 * same object, so calls can be chained and ended with Lf to add a newline. LogWr passes each
 * message it receives to a BaseModel through WriteStream. BreakCallback answers progress queries
 * from a flag that is set through BreakFlag. OutputFileStream keeps its writer open, so Close has
 * to follow the last write.
 */
using System;
using evnerel;
using evnerel.scopt;

namespace evnerel.fusion
{
    /// <summary>
    /// Debug holds no state, so O() and new Debug() give printers that behave the same. For
    /// example, Debug.O().P("n=").P(3).Lf() prints n=3 followed by a newline.
    /// </summary>
    public class Debug
    {

        public static Debug O()
        {
            return new Debug();
        }
        public Debug P(String val)
        {
            Console.Write("{0}", val);
            return this;
        }
        public Debug P(int val)
        {
            Console.Write("{0}", val);
            return this;
        }
        public Debug P(long val)
        {
            Console.Write("{0}", val);
            return this;
        }

        public Debug P(double val)
        {
            Console.Write("{0}", val);
            return this;
        }

        public Debug P(bool val)
        {
            // Writes lowercase words here, because formatting a bool through {0} would print True
            // or False.
            Console.Write(val ? ("true") : ("false"));
            return this;
        }

        public Debug Lf()
        {
            Console.WriteLine("");
            return this;
        }

        /// <summary>
        /// Arrays print like [ 1.5,2 ] for {1.5, 2}: a space after the opening bracket and before
        /// the closing one, commas with no spaces between elements, [] for an empty array and
        /// &lt;null&gt; for a null reference.
        /// </summary>
        public Debug P(double[] val)
        {
            if (val == null)
                Console.Write("<null>");
            else if (val.Length > 0)
            {
                Console.Write("[ {0}", val[0]);
                for (int i = 1; i < val.Length; ++i)
                {
                    Console.Write(",{0}", val[i]);
                }
                Console.Write(" ]");
            }
            else
                Console.Write("[]");
            return this;
        }

        public Debug P(int[] val)
        {
            if (val == null)
                Console.Write("<null>");
            else if (val.Length > 0)
            {
                Console.Write("[ {0}", val[0]);
                for (int i = 1; i < val.Length; ++i)
                {
                    Console.Write(",{0}", val[i]);
                }
                Console.Write(" ]");
            }
            else
                Console.Write("[]");
            return this;
        }

        public Debug P(long[] val)
        {
            if (val == null)
                Console.Write("<null>");
            else if (val.Length > 0)
            {
                Console.Write("[ {0}", val[0]);
                for (int i = 1; i < val.Length; ++i)
                {
                    Console.Write(",{0}", val[i]);
                }
                Console.Write(" ]");
            }
            else
                Console.Write("[]");
            return this;
        }
    }
    public class OutputFileStream
    {
        /// <summary>
        /// The writer is opened in the constructor and released only by Close, so text written
        /// before Close may still be held in the writer's buffer.
        /// </summary>
        private System.IO.StreamWriter sw;
        public OutputFileStream(String filename)
        {
            // The StreamWriter path constructor creates the file, or overwrites it if it already
            // exists.
            sw = new System.IO.StreamWriter(filename);
        }
        public OutputFileStream Write(String v)
        {
            // v is passed as a format argument rather than as the format string, so braces inside
            // v are written literally.
            sw.Write("{0}", v);
            return this;
        }
        public OutputFileStream Write(int v)
        {
            sw.Write("{0}", v);
            return this;
        }
        public OutputFileStream Write(long v)
        {
            sw.Write("{0}", v);
            return this;
        }
        public OutputFileStream Write(double v)
        {
            sw.Write("{0}", v);
            return this;
        }
        public OutputFileStream Lf()
        {
            sw.WriteLine("");
            return this;
        }

        public void Close()
        {
            sw.Close();
        }
    }
    internal class LogWr : evnerel.Stream
    {
        BaseModel m;
        public LogWr(BaseModel m_)
        {
            m = m_;
        }

        public override void streamCB(String msg)
        {
            m.WriteStream(msg);
        }
    }

    internal class BreakCallback : evnerel.Progress
    {
        bool breaksolve;
        public BreakCallback()
        {
        }

        public void BreakFlag(bool f)
        {
            breaksolve = f;
        }

        /// <summary>
        /// The caller argument is ignored. This returns 0 until BreakFlag(true) is called, then 1
        /// on every call until BreakFlag(false). The flag starts out false.
        /// </summary>
        public override int progressCB(evnerel.callbackcode caller)
        {
            if (!breaksolve)
                return 0;

            return 1;
        }
    }

    internal class KeyError : System.Exception
    {
        public KeyError(String msg) : base(msg) { }
    }
}
