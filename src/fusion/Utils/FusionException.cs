/*
 * Exception holding just a message; ToString keeps the base format.
 */
using System;

namespace evnerel.fusion.Utils {
public class FusionException : System.Exception {
  public FusionException(string msg) : base(msg) { }

  public override string ToString()
  {
    return base.ToString();
  }
}
}
