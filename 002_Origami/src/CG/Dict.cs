/*
 * Dictionary whose indexer returns default(V) for a missing key instead of throwing; setting a key
 * adds it or replaces its value.
 */
using System.Collections.Generic;

namespace CG
{
    //取不到的键返回默认值
    public class Dict<K, V> : Dictionary<K, V>
    {
        public new V this[K key]
        {
            get
            {
                V v;
                TryGetValue(key, out v);
                return v;
            }
            set { base[key] = value; }
        }
    }
}
