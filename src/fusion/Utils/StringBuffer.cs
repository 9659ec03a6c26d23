/*
 * Builds text through chained appends to one StringBuilder; each A overload returns the buffer so
 * calls can be strung together. ToString reads the text and leaves it in place, while ConsolePrint
 * writes it as one console line and then empties the buffer.
 */
using System;
using System.Text;
namespace evnerel.fusion.Utils {
public class StringBuffer
{
  private StringBuilder sb;
  public StringBuffer()
  {
    sb = new StringBuilder();
  }

  public StringBuffer Clear()
  {
    // Length 0 drops the text but keeps the allocated capacity for reuse.
    sb.Length =0;
    return this;
  }

  public StringBuffer A(uint value)          {sb.Append(value);  return this;}
  public StringBuffer A(int value)          {sb.Append(value);  return this;}
  /// <summary>
  /// Uses the current culture, so the decimal separator can differ between machines.
  /// </summary>
  public StringBuffer A(double value)       {sb.Append(value);  return this;}
  public StringBuffer A(string value)       {sb.Append(value);  return this;}
  public StringBuffer A(bool value)         {sb.Append(value);  return this;}
  public StringBuffer A(string[] value)
  {
    // Arrays print as [a,b,c]; an empty array prints [] and a null array prints <null>, so
    // {"x","y"} gives [x,y].
    if (value == null)
      sb.Append("<null>");
    else if (value.Length > 0)
    {
      sb.Append('[');
      // The first element goes in before the loop so commas fall only between elements.
      sb.Append(value[0]);
      for (int i = 1; i < value.Length; ++i)
      {
        sb.Append(',');
        sb.Append(value[i]);
      }
      sb.Append(']');
    }
    else
      sb.Append("[]");
    return this;
  }

  public StringBuffer A(int[] value)
  {
    if (value == null)
      sb.Append("<null>");
    else if (value.Length > 0)
    {
      sb.Append('[');
      sb.Append(value[0]);
      for (int i = 1; i < value.Length; ++i)
      {
        sb.Append(',');
        sb.Append(value[i]);
      }
      sb.Append(']');
    }
    else
      sb.Append("[]");
    return this;
  }

  public StringBuffer A(long[] value)
  {
    if (value == null)
      sb.Append("<null>");
    else if (value.Length > 0)
    {
      sb.Append('[');
      sb.Append(value[0]);
      for (int i = 1; i < value.Length; ++i)
      {
        sb.Append(',');
        sb.Append(value[i]);
      }
      sb.Append(']');
    }
    else
      sb.Append("[]");
    return this;
  }

  public StringBuffer A(double[] value)
  {
    if (value == null)
      sb.Append("<null>");
    else if (value.Length > 0)
    {
      sb.Append('[');
      sb.Append(value[0]);
      for (int i = 1; i < value.Length; ++i)
      {
        sb.Append(',');
        sb.Append(value[i]);
      }
      sb.Append(']');
    }
    else
      sb.Append("[]");
    return this;
  }


  /// <summary>
  /// Appends a bare newline character, whatever the platform.
  /// </summary>
  public StringBuffer Lf()
  {
    sb.Append("\n");
    return this;
  }

  public override string
  ToString()
  {
    return sb.ToString();
  }

  public StringBuffer
  ConsolePrint()
  {
    // WriteLine adds the platform line ending after the text.
    Console.WriteLine(sb.ToString());
    Clear();
    return this;
  }
}
}
