/*
 * Adds MergeLeft, which combines dictionaries with matching key and value types into a new one.
 */
using System.Collections.Generic;
using System.Linq;

public static class DictionaryExtensions
{
  static public T MergeLeft<T, K, V>(this T me, params IDictionary<K, V>[] others) where T : IDictionary<K, V>, new()
  {
    T newMap = new T();
    foreach (IDictionary<K, V> src in (new List<IDictionary<K, V>> { me }).Concat(others))
    {
      foreach (KeyValuePair<K, V> p in src)
      {
        // Later sources overwrite earlier keys, so {a:1} merged with {a:2} gives a:2, and the
        // receiver itself stays unchanged.
        newMap[p.Key] = p.Value;
      }
    }
    return newMap;
  }
}
