/*
 * Declares the library's exception types. Most derive from FusionRuntimeException, and
 * SolutionError derives from FusionException. IntegerFixingError, ImmutableError,
 * UnimplementedError, FatalError and UnexpectedError derive straight from System.Exception, so a
 * handler for either base class does not catch them. Both base classes keep their message and
 * return it alone from ToString.
 */
using System;

namespace evnerel.fusion {

public class IntegerFixingError : System.Exception {
    public IntegerFixingError(string msg) : base(msg) {}
}

public class ImmutableError : System.Exception {
    /// <summary>
    /// Carries a fixed message; no constructor takes a custom one.
    /// </summary>
    public ImmutableError() : base("Operation not allowed for an immutable model") {}
}

public class UnimplementedError : System.Exception {    
    public UnimplementedError(string msg) : base(msg) {}
}

public class FatalError : System.Exception {
    public FatalError(string msg) : base(msg) {}
}
  
/// <summary>
/// Raised by LinkedInts.Validate when the free and used lists are inconsistent.
/// </summary>
public class UnexpectedError : System.Exception {
 
    /// <summary>
    /// The wrapped exception's ToString is its message alone, so its type and stack trace are not
    /// carried over, and it is not kept as an inner exception.
    /// </summary>
    public UnexpectedError(FusionException e) : base(e.ToString()) {}
    public UnexpectedError(string msg) : base(msg) {} 
}
  
/// <summary>
/// Raised by the Matrix sparse factories when triplet arrays differ in length or grid blocks do not
/// align.
/// </summary>
public class SparseFormatError : FusionRuntimeException {
    public SparseFormatError(string msg) : base(msg) {}
}
  
public class SolutionError : FusionException {
    /// <summary>
    /// Default exception constructor
    /// </summary>
    public SolutionError() : base("Solution is invalid or undefined") {}
    public SolutionError(string msg): base(msg) {}
}
  
public class SliceError : FusionRuntimeException {
    /// <summary>
    /// Default exception constructor
    /// </summary>
    public SliceError() : base("Invalid slice range") {}
    public SliceError(string msg) : base(msg) {}
}
  
public class UpdateError : FusionRuntimeException {
/// <summary>
/// Default exception constructor
/// </summary>
    public UpdateError() : base("Cannot update parameterized item") {}
    public UpdateError(string msg) : base(msg) {}
}

public class SetDefinitionError : FusionRuntimeException {
    public SetDefinitionError(string msg) : base(msg) {}
}
  
public class OptimizeError : FusionRuntimeException {
    public OptimizeError(string msg) : base(msg) {}
}
  
public class NameError : FusionRuntimeException {
    public NameError(string msg) : base(msg) {}
}
  
public class DeletionError : FusionRuntimeException {
    public DeletionError(string msg) : base(msg) {}
}
  
public class ModelError : FusionRuntimeException {
    public ModelError(string msg) : base(msg) {}
}
  
/// <summary>
/// Raised by block-grid assembly for a block that is neither a DenseMatrix nor a SparseMatrix.
/// </summary>
public class MatrixError : FusionRuntimeException {
    public MatrixError(string msg) : base(msg) {}
}
  
/// <summary>
/// Raised by Matrix for negative dimensions and for diagonal offsets out of range.
/// </summary>
public class DimensionError : FusionRuntimeException {
    public DimensionError(string msg) : base(msg) {}
}
  
public class LengthError : FusionRuntimeException {
    public LengthError(string msg) : base(msg) {}
}
  
public class RangeError : FusionRuntimeException {
    public RangeError(string msg) : base(msg) {}
}
  
public class IndexError : FusionRuntimeException {
    public IndexError(string msg) : base(msg) {}
}
  
public class DomainError : FusionRuntimeException {
    public DomainError(string msg) : base(msg) {}
}
  
public class ValueConversionError : FusionRuntimeException {
    public ValueConversionError(string msg) : base(msg) {}
}
  
public class ParameterError : FusionRuntimeException {
    public ParameterError(string msg) : base(msg) {}
}
  
public class ExpressionError : FusionRuntimeException {
    public ExpressionError(string msg) : base(msg) {}
}
  
public class IOError : FusionRuntimeException {
    public IOError(string msg) : base(msg) {}
}
  
public class FusionRuntimeException : System.Exception {
    /// <summary>
    /// Exception details
    /// </summary>
    private string Msg;

    public FusionRuntimeException(string msg_) : base(msg_) {
        this.Msg = msg_;
    }
    /// <summary>
    /// Returns only the message, unlike the System.Exception default, which adds the type name and
    /// stack trace.
    /// </summary>
    public override string ToString()
    {
        return this.Msg;
    }
}
  
public class FusionException : System.Exception {
    /// <summary>
    /// Exception details
    /// </summary>
    private string Msg;

    public FusionException(string msg_) : base(msg_) {
        this.Msg = msg_;
    }
    /// <summary>
    /// Returns the message alone; UnexpectedError builds its own message from this text.
    /// </summary>
    public override string ToString()
    {
        return this.Msg;
    }
}

}
