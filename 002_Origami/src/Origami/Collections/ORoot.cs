/*
 * A tree of nodes, each holding an optional value and a lazily created dictionary of children,
 * addressed by a path of keys. Add creates missing nodes along the path; GetValue and GetRoot
 * throw on a missing step, while TryGetValue, ContainsKey and DeleteKey return false or do
 * nothing.
 */
using System;
using System.Collections.Generic;

namespace Origami.Collections
{
    public class ORoot<TKey, TValue>
    {
        /// <summary>
        /// 文件 的 根节点
        /// </summary>
        protected Dictionary<TKey, ORoot<TKey, TValue>> _root;

        /// <summary>
        /// 文件 的 Value
        /// </summary>
        private TValue Value;

        public ORoot()
        {

        }
        /// <summary>
        /// 添加 一个值
        /// </summary>
        public void Add(TValue value, params TKey[] keys)
        {
            // An empty keys array sets this node's own Value.
            ORoot<TKey, TValue> root = this;
            for (int i = 0; i < keys.Length; i++)
            {
                // Nodes without children keep _root null, so every lookup below checks it first.
                if (root._root == null)
                {
                    root._root = new Dictionary<TKey, ORoot<TKey, TValue>>();
                }
                TKey key = keys[i];
                if (!root._root.ContainsKey(key))
                {
                    root._root.Add(key, new ORoot<TKey, TValue>());
                }
                root = root._root[key];
            }
            // Replaces any earlier value here; child nodes are kept.
            root.Value = value;

        }

        /// <summary>
        /// 获取一个值
        /// </summary>
        public TValue GetValue(params TKey[] keys)
        {
            ORoot<TKey, TValue> root = this;
            for (int i = 0; i < keys.Length; i++)
            {
                if (root._root == null)
                {
                    // Missing steps throw a plain Exception; TryGetValue or ContainsKey probe a
                    // path without throwing.
                    throw new Exception("节点不存在");
                }
                TKey key = keys[i];
                if (!root._root.TryGetValue(key, out root))
                {
                    throw new Exception("节点不存在");
                }

            }
            // A node that only lies on a longer path has no value set, giving default(TValue).
            if (root.Value == null)
            {
                return default(TValue);
            }
            return root.Value;
        }

        /// <summary>
        /// 获取子节点对象
        /// </summary>
        public ORoot<TKey, TValue> GetRoot(params TKey[] keys)
        {
            // An empty path returns this node; the returned node is part of the tree, not a copy.
            ORoot<TKey, TValue> root = this;
            for (int i = 0; i < keys.Length; i++)
            {
                if (root._root == null)
                {
                    throw new Exception("节点不存在");
                }
                TKey key = keys[i];
                if (!root._root.TryGetValue(key, out root))
                {
                    throw new Exception("节点不存在");
                }
            }
            return root;
        }

        public bool TryGetValue(ref TValue value, params TKey[] keys)
        {
            ORoot<TKey, TValue> root = this;
            for (int i = 0; i < keys.Length; i++)
            {
                if (root._root == null)
                {
                    return false;
                }
                TKey key = keys[i];
                if (!root._root.TryGetValue(key, out root))
                {
                    return false;
                }

            }
            // On false, value keeps whatever the caller passed in.
            if (root.Value == null)
            {
                return false;
            }
            value = root.Value;
            return value != null;
        }

        public bool ContainsKey(params TKey[] keys)
        {
            ORoot<TKey, TValue> root = this;
            for (int i = 0; i < keys.Length; i++)
            {
                if (root._root == null)
                {
                    return false;
                }
                TKey key = keys[i];
                if (!root._root.TryGetValue(key, out root))
                {
                    return false;
                }
            }
            // A node that only lies on a longer path counts as absent for reference-typed TValue.
            return root.Value != null;
        }

        public void DeleteKey(params TKey[] keys)
        {
            ORoot<TKey, TValue> root = this;
            // Stops at the parent of the last key and removes that key's whole subtree: after
            // Add(v, "a", "b", "c"), DeleteKey("a", "b") also drops the value at c. A missing step
            // returns quietly.
            for (int i = 0; i < keys.Length - 1; i++)
            {
                if (root._root == null)
                {
                    return;
                }
                TKey key = keys[i];
                if (!root._root.ContainsKey(key))
                {
                    return;
                }
                root = root._root[key];
            }
            if (root._root == null)
            {
                return ;
            }
            root._root.Remove(keys[keys.Length - 1]);
        }

        /// <summary>
        /// Returns the live child dictionary, null until a path is added through this node.
        /// </summary>
        public Dictionary<TKey, ORoot<TKey, TValue>> _data
        {
            get { return _root; }
        }

    }
}
