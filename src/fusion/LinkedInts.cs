/*
 * Keeps the indices 0 to capacity-1 in two doubly linked lists threaded through the Next and Prev
 * arrays: a free list with a head and a tail, and a used list with only a head. Allocation
 * detaches a run from the front of the free list and pushes it onto the front of the used list.
 * The run therefore stays consecutive in Next order and is known by its first index and length.
 * Free relies on that: given the same first index and count, it unlinks the run and pushes it onto
 * the free list. When too few indices are free, the arrays grow and the new indices join the free
 * tail.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion {
public class LinkedInts 
{
  private int Nfree  ;
  private int Last_free       ;
  private int First_free      ;
  private int First_used      ;

  private int[] Prev   ;
  private int[] Next;
/* </Declare members> */


  /* # <Constructors> */
  public LinkedInts(int cap_)
  {
/* <Initialize members> */
    int cap = cap_ > 0 ? cap_ : 128; 
    // A capacity of 0 or less becomes 128, and every index starts chained in order on the free
    // list with nothing used.
    Next = new int[cap];
    Prev = new int[cap];
    First_used = -1;
    First_free = 0;
    Last_free  = cap-1;
    for (int i = 1; i < cap; ++i) 
    {
      Prev[i]   = i-1;
      Next[i-1] = i;        
    }
    Prev[0]     = -1;
    Next[cap-1] = -1;
    Nfree = cap;
/* </Initialize members> */
  }
  
  public LinkedInts() : this(128)
  {
  }
  
  public LinkedInts(LinkedInts other)
  {
/* <Initialize members> */
    Next       = Tools.Arraycopy(other.Next);
    Prev       = Tools.Arraycopy(other.Prev);
    First_used = other.First_used;
    First_free = other.First_free;
    Last_free  = other.Last_free;
    Nfree      = other.Nfree;
/* </Initialize members> */
  }
  
/* </Constructors> */

 

  /* # <Methods> */
  /* <Additional methods> */
  public virtual void Free(int i, int num)
  {
    if (num <= 0)
      return;
    int first = i;
    int last  = first;
    for (int k = 0; k < num-1; ++k)
        last = Next[last];
    int prv   = Prev[first];
    int nxt   = Next[last];
    // Update used list
    if (prv >= 0)
      Next[prv] = nxt;
    else
      First_used = nxt;
    if (nxt >= 0)
      Prev[nxt] = prv;
    // The run becomes the free list's head, and each list head keeps Prev -1. Allocblock relies on
    // this when it makes the run's first index the used-list head without touching its Prev.
    Prev[first] = -1;
    
    // Prepend the block to the front of the free list
    Next[last]  = First_free;
    if (First_free >= 0)
      Prev[First_free] = last;
    First_free = first;
    // The tail is set only when the free list was empty; otherwise the old tail stays the tail.
    if (Last_free < 0)
      Last_free = last;  

    Nfree += num;
  }

  public virtual int Alloc()
  {
    return Allocblock(1);
  }

  public virtual int Alloc(int n)
  {
    return Allocblock(n);
  }

  public virtual void Alloc(int num, int[] target, int offset)
  {
    int first = Allocblock(num);
    for (int i = 0; i < num; ++i)
    {
      target[i+offset] = first;
      first = Next[first];
    }
  }
  
  public virtual void Get(int i, int num, int[] target, int offset)
  {
    int first = i;
    for (int k = 0; k < num; ++k)
    {
      target[k+offset] = first;
      first = Next[first];
    }
  }

  public virtual int Numallocated() 
  { 
      return Next.Length-Nfree; 
  }
  
  public virtual int Maxidx(int i, int num)
  {
    int first = i;
    int max = i;
    // Walks num-1 links after i, so a num of 0 or 1 returns i itself.
    for (int k = 1; k < num; ++k)
    {
      first = Next[first];
      if (max < first) max = first;
    }
    return max;
  }
  
  private int Allocblock(int num)
  {
    int cap = Next.Length;
    
    if (Nfree < num)
    {
      // Growth adds at least the current capacity and at least the shortfall. Example: with cap
      // 128 and Nfree 10, num 20 gives Recap(256) and 138 free; num 200 gives a shortfall of 190,
      // Recap(318) and exactly 200 free.
      int newcap = num-Nfree; if (newcap < cap) newcap = cap;
      Recap(newcap+cap);
    }

    int first = First_free;
    int last  = first;

    // Find the last free element
    for (int i = 0; i < num-1; ++i)
      last = Next[last];
    
    // Take elements from the free list
    First_free = Next[last];
    // Taking the whole free list empties it, so its tail is cleared too; otherwise the new head's
    // Prev is reset to -1.
    if (First_free < 0)
      Last_free = -1;
    else
      Prev[First_free] = -1;

    // Insert i-j to the front of used linked list
    Next[last] = First_used;
    if (First_used >= 0)
      Prev[First_used] = last;
    First_used = first;
   
    Nfree -= num; 
    return first;
  }
  
  private void Recap(int ncap)
  {
    int cap = Next.Length;
    if (ncap > cap)
    {
      Next = CommonTools.Resize(Next,ncap);
      Prev = CommonTools.Resize(Prev,ncap);
      for (int i = cap; i < ncap-1; ++i)
      {
        Next[i] = i+1;
        Prev[i+1] = i;          
      }
      Next[ncap-1] = -1;
      // append new list
      Prev[cap] = Last_free;
      if (Last_free < 0)
        First_free = cap;
      else
        Next[Last_free] = cap;
      Last_free  = ncap-1;
      Nfree += ncap-cap;
    }
  }

  public virtual int Capacity() 
  { 
      return Next.Length; 
  }
  
  public virtual bool Validate()
  {
    // Returns true or throws UnexpectedError. The used list is walked only forward through Next,
    // the free list both forward and backward, and every index must appear on one of the two
    // lists.
    bool[] test = new bool[Next.Length];
    // Run through Nextx
    int ii = First_used;
    while (ii >= 0)
    {
      test[ii] = true;
      ii = Next[ii];
      if (ii >= 0 && test[ii])
          throw new UnexpectedError("used list/next is inconsistent");
    }
    ii = First_free;
    int nfree = 0;
    while (ii >= 0)
    {
      ++nfree;
      test[ii] = true;
      ii = Next[ii];
      if (ii >= 0 && test[ii])
          throw new UnexpectedError("free list/next is inconsistent");
    }
    if (nfree != Nfree)
      throw new UnexpectedError("free next list did not contain nfree elements");
    for (int i = 0; i < test.Length; ++i)
        if (!test[i])
            throw new UnexpectedError("elements missing from used+free list");
    
    // Run through Prev
    for (int i = 0; i < test.Length; ++i) 
        test[i] = false;

    ii = Last_free;
    nfree = 0;
    while (ii >= 0)
    {
      ++nfree;
      test[ii] = true;
      ii = Prev[ii];
      if (ii >= 0 && test[ii])
          throw new UnexpectedError("prev list is inconsistent");
    }
    if (nfree != Nfree)
      throw new UnexpectedError("free prev list did not contain nfree elements");
    return true;
  }  
    
}  
} // End of namespace
