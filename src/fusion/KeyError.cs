/*
 * Defines an exception type that only passes its message to System.Exception.
 */
using System;

namespace evnerel.fusion
{
    class KeyError : System.Exception
    {
        public KeyError(System.String msg) : base(msg) { }
    };
}
