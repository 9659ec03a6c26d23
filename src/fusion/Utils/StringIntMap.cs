/*
 * Maps string keys to int values with the same operations as the long-keyed map: SetItem
 * overwrites, GetItem throws on a missing or null key, and Keys and Values give arrays in matching
 * order.
 */
using System;
using System.Collections.Generic;
namespace evnerel.fusion.Utils {

public class StringIntMap
{
  private Dictionary<String,int> map;

  /// <summary>
  /// The given dictionary is kept, not copied, so its later changes show up here.
  /// </summary>
  public StringIntMap(Dictionary<String,int> d) {map = d;}
  public StringIntMap() {map = new Dictionary<String,int>();}

  public bool HasItem(string key)
  { return map.ContainsKey(key); }
  public int GetItem(string key) {return map[key];}
  public void SetItem(string key,int val) {map[key] = val;}
  public int[] Values()
  {
    int [] vs = new int[map.Count];
    int i =0;
    foreach(var x in map.Values)
      vs[i++] = x;
    return vs;
  }
  public String[] Keys()
  {
    String [] vs = new String[map.Count];
    int i =0;
    foreach(var x in map.Keys)
      vs[i++] = x;
    return vs;
  }

  /// <summary>
  /// Every pair goes into a new dictionary, so later SetItem calls on one map leave the other
  /// unchanged.
  /// </summary>
  public StringIntMap Clone()
  {
    var m = new Dictionary<String,int>();
    foreach(var item in map)
      m[item.Key] = item.Value;
    return new StringIntMap(m);
  }
}
}
