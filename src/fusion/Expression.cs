/*
 * Declares the contract for expressions: shape queries, selections (Pick, Index, Slice) that yield
 * new expressions, and evaluation onto three work stacks. The model calls Eval(rs, ws, xs) on
 * wrapped expressions to read their terms.
 */
using System;

namespace evnerel.fusion
{
  public  interface Expression
  {
    string ToString();
    
    Expression Pick(int[,] indexrows);
    
    Expression Pick(int[] indexes);
    
    Expression Index(int[] indexes);
    
    Expression Index(int i);
    
    Expression Slice(int[] firsta, int[] lasta);
    
    Expression Slice(int first, int last);
    
    bool Compress_when_caching();
    
    void Recursive_eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval);
    
    void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval);
    
    void Eval(WorkStack rs, WorkStack ws, WorkStack xs);
    
    int GetND();
    
    
    int GetDim(int d);
    
    long GetSize();
    
    int[] GetShape();
    
    Model GetModel();
    
  }
}
