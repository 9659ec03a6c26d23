namespace evnerel
{
  public class SCoptException : evnerel.EvnerelException
  {
			/// <summary>
			/// Raised with the given message and handled like any other EvnerelException.
			/// </summary>
			public SCoptException(string msg)
        : base(msg)
      { }
  }
}
