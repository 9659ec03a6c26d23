/*
 * Maps long keys to int values: SetItem overwrites, GetItem throws for an absent key, Keys and
 * Values copy out arrays in matching order, and Clone builds an independent dictionary.
 */
using System.Collections.Generic;
namespace evnerel.fusion.Utils {
public class IntMap
{
  private Dictionary<long,int> map;

  /// <summary>
  /// The given dictionary is kept, not copied, so its later changes show up here.
  /// </summary>
  public IntMap(Dictionary<long,int> d) {map = d;}
  public IntMap() {map = new Dictionary<long,int>();}

  public bool HasItem(long key)
  { return map.ContainsKey(key); }
  public int GetItem(long key) {return map[key];}
  public void SetItem(long key,int val) {map[key] = val;}
  public int[] Values()
  {
    int [] vs = new int[map.Count];
    int i =0;
    foreach(var x in map.Values)
      vs[i++] = x;
    return vs;
  }
  public long[] Keys()
  {
    long [] vs = new long[map.Count];
    int i =0;
    foreach(var x in map.Keys)
      vs[i++] = x;
    return vs;
  }

  public IntMap Clone()
  {
    var m = new Dictionary<long,int>();
    foreach(var item in map)
      m[item.Key] = item.Value;
    return new IntMap(m);
  }
}
}
