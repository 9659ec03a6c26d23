/*
 * Writes values in binary to a file that is created, or emptied if it exists, through one
 * BinaryWriter. Every Write returns the stream itself so calls can be chained, and close flushes
 * and releases the file.
 */
using System;
using System.IO;
using System.Text;

namespace evnerel.fusion.Utils {
public class BinaryOutputStream
{
  private BinaryWriter sw;
  public BinaryOutputStream(string filename)
  {
    sw = new BinaryWriter(new FileStream(filename,FileMode.Create));
  }
  public BinaryOutputStream Write(String v)
  {
    // A string goes out as its UTF-8 byte count, written as an int, followed by those bytes, so
    // "hé" writes 3 and then 3 bytes.
    byte [] buf = (new UTF8Encoding()).GetBytes(v); 
    sw.Write(buf.Length);sw.Write(buf);
    return this;
  }
  public BinaryOutputStream Write(bool v) {sw.Write(v);return this;}
  public BinaryOutputStream Write(int v) {sw.Write(v);return this;}
  public BinaryOutputStream Write(long v) {sw.Write(v);return this;}
  public BinaryOutputStream Write(double v) {sw.Write(v);return this;}
  /// <summary>
  /// Arrays carry no length prefix, so a reader must know the element count from elsewhere.
  /// </summary>
  public BinaryOutputStream Write(bool[] v)
    { for(int i = 0; i < v.Length; ++i) sw.Write(v[i]); return this; }
  public BinaryOutputStream Write(int[] v)
    { for(int i = 0; i < v.Length; ++i) sw.Write(v[i]); return this; }
  public BinaryOutputStream Write(long[] v)
    { for(int i = 0; i < v.Length; ++i) sw.Write(v[i]); return this; }
  public BinaryOutputStream Write(double[] v)
    { for(int i = 0; i < v.Length; ++i) sw.Write(v[i]); return this; }
  public void close(){sw.Close();}
}
}
