/*
 * Hands out numbered blocks, each a chain of integer slots taken from one shared pool. Ints
 * supplies the slots and Blocks supplies the block ids. Bfirst and Bsize, indexed by block id,
 * record where each chain starts and how many slots it has. Alloc takes slots and then an id, and
 * Free returns both and marks the id's entries -1.
 */
using evnerel.fusion.Utils;

namespace evnerel.fusion {
public class LinkedBlocks 
{
  private int[] Bfirst;
  private int[] Bsize;
  private LinkedInts Blocks;
  private LinkedInts Ints;

  public LinkedBlocks() : this(0)
  {
  }
  
  /// <summary>
  /// n sets the slot pool's starting capacity. LinkedInts turns 0 into 128, so the default
  /// constructor starts with 128 slots and 128 block ids.
  /// </summary>
  public LinkedBlocks(int n)
  {
	/* <Initialize members> */
    int initblocks = 128;
    Ints   = new LinkedInts(n);
    Blocks = new LinkedInts(initblocks);

    Bsize  = new int[initblocks];
    Bfirst = new int[initblocks];
/* </Initialize members> */
  }
  
  public LinkedBlocks(LinkedBlocks other)
  {
	/* <Initialize members> */
    Ints   = new LinkedInts(other.Ints);
    Blocks = new LinkedInts(other.Blocks);
    Bsize     = Tools.Arraycopy(other.Bsize);
    Bfirst    = Tools.Arraycopy(other.Bfirst);
/* </Initialize members> */
  }
  
 
  /* # <Code> */
  public virtual void Free(int bkey)
  {
    // Get first index in block
    int first = Bfirst[bkey];
    // Add block to free list
    Ints.Free(first,Bsize[bkey]);
    
    Bsize[bkey] = -1;
    Bfirst[bkey] = -1;

    // Add bkey to block free list
    Blocks.Free(bkey,1);
  }

  public virtual int Alloc(int size)
  {
    // An empty block takes no slots and records -1 as its start, so Free later passes a count of 0
    // and Ints.Free returns at once.
    int first = size > 0 ? Ints.Alloc(size) : -1;
    int id = Blocks.Alloc();          
    // Blocks grows inside its own Alloc, so the per-id arrays are widened afterwards to keep every
    // id it can return in range.
    if (Blocks.Capacity() > Bsize.Length)
    {
      int[] newBsize  = new int[Blocks.Capacity()]; // allocate new array
      int[] newBfirst = new int[Blocks.Capacity()]; // allocate new array
      Tools.Arraycopy(Bsize, 0, newBsize, 0, Bsize.Length); // copy
      Tools.Arraycopy(Bfirst, 0, newBfirst, 0, Bfirst.Length); // copy
      Bsize  = newBsize; Bfirst = newBfirst; // update pointer
    }
    Bfirst[id] = first;
    Bsize[id] = size;
    return id;
  }

  /// <summary>
  /// For an empty block the start is -1 and the count 0, so the result is -1.
  /// </summary>
  public virtual int Maxidx(int bkey)
  {
    return Ints.Maxidx(Bfirst[bkey],Bsize[bkey]);
  }
  
  public virtual int Numallocated() 
  { 
      return Ints.Numallocated(); 
  }

  public virtual void Get(int bkey, int[] target, int offset)
  {
    Ints.Get(Bfirst[bkey],Bsize[bkey],target,offset);
  }

  public virtual int Numblocks() { return Bsize.Length; }
  public virtual int Blocksize(int bkey ) { return Bsize[bkey]; }
  public virtual int Block_capacity() { return Blocks.Capacity(); }
  public virtual int Capacity() { return Ints.Capacity(); }
  public virtual bool Validate()
  {
      return Ints.Validate() && Blocks.Validate();
  }

  /* # </Code> */
}
}
