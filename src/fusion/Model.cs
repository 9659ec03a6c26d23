using System;
using _A = evnerel.Utils.array;

namespace evnerel.fusion
{
  /// <summary>
  /// Status of the problem as a whole, as opposed to SolutionStatus, which describes one particular
  /// solution.
  /// </summary>
  public enum ProblemStatus 
  {
Unknown = 0,
PrimalAndDualFeasible = 1,
PrimalFeasible = 2,
DualFeasible = 3,
PrimalInfeasible = 4,
DualInfeasible = 5,
PrimalAndDualInfeasible = 6,
IllPosed = 7,
PrimalInfeasibleOrUnbounded = 8

  }
  
  public enum SolutionStatus 
  {
/// <summary>
/// Undefined (0) and Unknown (1) are distinct values, so code that tests for "no information" has
/// to check both.
/// </summary>
Undefined = 0,
Unknown = 1,
Optimal = 2,
Feasible = 3,
Certificate = 4,
IllposedCert = 5

  }
  
  /// <summary>
  /// Default (0) leaves the choice of solution kind open; the other values ask for one kind.
  /// </summary>
  public enum SolutionType 
  {
Default = 0,
Basic = 1,
Interior = 2,
Integer = 3

  }
  
  public enum SolverStatus 
  {
OK = 0,
Error = 1,
/// <summary>
/// LostRace is a separate value from Error, so a caller checking only for Error will treat it as a
/// non-error.
/// </summary>
LostRace = 2

  }
  
  public enum ObjectiveSense 
  {
Undefined = 0,
Minimize = 1,
Maximize = 2

  }
  
  /// <summary>
  /// Basis status of one element of a solution.
  /// </summary>
  public enum StatusKey 
  {
Unknown = 0,
Basic = 1,
SuperBasic = 2,
OnBound = 3,
Infinity = 4

  }
  
  /// <summary>
  /// The order of these values differs from DJCDomainType, where EqualTo also is 0 but the cone
  /// kinds come after InRange; convert by name, not by number.
  /// </summary>
  public enum RelationKey 
  {
EqualsTo = 0,
LessThan = 1,
GreaterThan = 2,
IsFree = 3,
InRange = 4

  }
  
  /// <summary>
  /// Values 10 to 13 are plain sign domains rather than cones, even though they share this enum.
  /// </summary>
  public enum QConeKey 
  {
InQCone = 0,
InRotatedQCone = 1,
InPExpCone = 2,
InPPowCone = 3,
InPPowConeSeq = 4,
InDExpCone = 5,
InDPowCone = 6,
InDPowConeSeq = 7,
InPGeoMeanCone = 8,
InDGeoMeanCone = 9,
Positive = 10,
Negative = 11,
Unbounded = 12,
Zero = 13,
InPSDCone = 14,
InSVecPSDCone = 15

  }
  
  /// <summary>
  /// Domain kinds allowed in disjunctive constraints; its numbering differs from QConeKey and
  /// RelationKey, so values cannot be cast between these enums.
  /// </summary>
  public enum DJCDomainType 
  {
EqualTo = 0,
LessThan = 1,
GreaterThan = 2,
IsFree = 3,
InRange = 4,
InQCone = 5,
InRotatedQCone = 6,
InPExpCone = 7,
InPPowCone = 8,
InDExpCone = 9,
InDPowCone = 10,
InOneNormCone = 11,
InInfNormCone = 12,
InPGeoMeanCone = 13,
InDGeoMeanCone = 14,
InPSDCone = 15

  }
  
  /// <summary>
  /// Anything (0) is the least strict level; the rest name the solution status that must be
  /// reached.
  /// </summary>
  public enum AccSolutionStatus 
  {
Anything = 0,
Optimal = 1,
Feasible = 2,
Certificate = 3

  }
  
  /// <summary>
  /// IsTrilPSD states that a matrix is PSD using only its lower triangle; IsSymPSD treats it as
  /// symmetric.
  /// </summary>
  public enum PSDKey 
  {
IsSymPSD = 0,
IsTrilPSD = 1

  }
  
  /// <summary>
  /// Variables are also expressions, so every slicing and indexing method is redeclared here to
  /// return Variable rather than Expression.
  /// </summary>
  public interface Variable : Expression
  {
int NumInst();
    
    /// <summary>
    /// Writes sparsity into sparsity from spoffset and indices into nativeidxs from nioffset; both
    /// arrays must be large enough from those offsets on.
    /// </summary>
    int Inst( int spoffset, long[] sparsity,
                        int nioffset, long[] nativeidxs);
                        
    void  Inst( int offset, long[] nativeidxs);
                      
    void  Remove();
                      
    void SetLevel(double[] v);
                          
    Variable FromTril(int dim);
                              
    Variable Tril();
                            
    
    Variable Reshape(int dim0, int dim1, int dim2);                
    
    Variable Reshape(int dim0, int dim1);                
    
    Variable Reshape(int dim0);                
    
    Variable Reshape(int[] shape);
                               
    
    /// <summary>
    /// primal picks whether the values written are primal (true) or dual (false).
    /// </summary>
    void Set_values(double[] value, bool primal);            
    
    double[] Dual();     
    
    double[] Level();
                             
    /// <summary>
    /// Writes into target from offset on; target must have room for GetSize() values from there.
    /// </summary>
    void Values(int offset, double[] target, bool primal);
                                  
    void  Make_continuous();
                                    
    void  Make_integer();
                                  
    /// <summary>
    /// Same effect as Make_continuous; both spellings are part of the interface, so implementations
    /// must keep them consistent.
    /// </summary>
    void MakeContinuous();
                             
    void MakeInteger();
                          
                             
    
    Variable Transpose();
                              
    
    
    Variable Pick(int[] i1,int[] i2,int[] i3);    
    
    Variable Pick(int[] i1,int[] i2);    
    
    Variable Pick(int[,] midxs);
                            
    
    Variable Pick(int[] idxs);
    
    Variable Antidiag();
    
    Variable Antidiag(int index);
    
    Variable Diag();
    
    Variable Diag(int index);
    
    
    
    
    Variable Index(int[] idx);
    
    
    Variable Index(int i1,int i2,int i3);
    
    
    Variable Index(int i1,int i2);
    
    
    Variable Index(int i1);
    
    
    Variable Slice(int[] firsta,int[] lasta);
    
    Variable Slice(int first, int last);
    
    
    Expression AsExpr();
  }
  
  /// <summary>
  /// Parameters are placeholder values in an expression that can be set again after the model has
  /// been built.
  /// </summary>
  public interface Parameter : Expression
  {
/// <summary>
/// The copy belongs to m, so it may be used in a different model from the original.
/// </summary>
Parameter Clone(Model m);
    
    
    /// <summary>
    /// Writes every index into dst from ofs on; dst needs GetSize() free slots from there.
    /// </summary>
    void GetAllIndexes(int[] dst,int ofs);
    
    
    int GetIndex(int i);
    
    /// <summary>
    /// Writes the sparsity pattern into dest from offset on; with a sparse parameter this needs
    /// GetNumNonzero() slots.
    /// </summary>
    void GetSp(long[] dest, int offset);
                           
    
    
    Parameter Transpose();
                              
    
    Parameter Pick(int[,] midxs);
    
    Parameter Pick(int[] idxs);
    
    
    Parameter Slice(int[] astart, int[] astop);
    
    Parameter Slice(int start, int stop);
    
    bool IsSparse();
    
    Parameter Reshape(int[] dims); 
    
    int GetNumNonzero();
     
    Expression AsExpr();
    
    double[] GetValue();
    
    void SetValue(double[,] values2);
    
    void SetValue(double[] values);
                           
    void SetValue(double value);
                         
  }
}
