using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Pelvazo.Collections.Trees
{
    /// <summary>
    /// An ordered tree with any number of children per node. A new tree has a root node whose value is the
    /// default; values hang below it. The root and the nodes' values and children are serialized.
    /// </summary>
    [Serializable]
    public class NTree<T> where T : ICloneable
    {
        private NTreeNode<T> _root;

        public NTree()
            : this(new NTreeNode<T>())
        {
        }

        public NTree(NTreeNode<T> root)
        {
            Root = root ?? throw new ArgumentNullException(nameof(root));
        }

        public NTreeNode<T> Root
        {
            get => _root;
            set
            {
                _root = value ?? new NTreeNode<T>();
                _root.Parent = null;
                _root.SetOwnerTree(this);
            }
        }

        [XmlIgnore, JsonIgnore]
        public IEnumerable<NTreeNode<T>> PreOrder => ScanPreOrder(_root);

        [XmlIgnore, JsonIgnore]
        public IEnumerable<NTreeNode<T>> PostOrder => ScanPostOrder(_root);

        [XmlIgnore, JsonIgnore]
        public IEnumerable<NTreeNode<T>> LevelOrder => ScanLevelOrder(_root);

        [XmlIgnore, JsonIgnore]
        public IEnumerable<NTreeNode<T>> LeafNodesOnly => ScanLeafNodesOnly(_root);

        /// <summary>The nodes whose value matches, in pre-order.</summary>
        public IEnumerable<NTreeNode<T>> FindAll(Func<T, bool> predicate)
            => PreOrder.Where(n => predicate(n.NodeValue));

        /// <summary>The nodes <paramref name="level"/> steps below the root (the root is level 0), from the left.</summary>
        public IEnumerable<NTreeNode<T>> GetEnumeratorForNodesAtLevel(int level)
        {
            IEnumerable<NTreeNode<T>> nodes = new[] { _root };
            for (var i = 0; i < level; i++)
                nodes = nodes.SelectMany(n => n.Children);
            return nodes;
        }

        /// <summary>
        /// The number of levels down to the deepest node under <paramref name="node"/>, counted from the root:
        /// the deepest node's <see cref="NTreeNode{T}.Level"/> plus one. A tree with only a root gives 1.
        /// </summary>
        public int GetMaxDepth(NTreeNode<T> node)
        {
            if (node == null) throw new ArgumentNullException(nameof(node));
            return ScanPreOrder(node).Max(n => n.Level) + 1;
        }

        /// <summary>Links each node to its parent again, as after deserialization, which doesn't keep the links.</summary>
        public void ResetParents()
        {
            Root = _root;
            var stack = new Stack<NTreeNode<T>>();
            stack.Push(_root);
            while (stack.Count > 0)
            {
                var node = stack.Pop();
                foreach (var child in node.Children)
                {
                    child.Parent = node;
                    stack.Push(child);
                }
            }
        }

        public static IEnumerable<NTreeNode<T>> ScanPreOrder(NTreeNode<T> node)
        {
            if (node == null) yield break;
            var stack = new Stack<NTreeNode<T>>();
            stack.Push(node);
            while (stack.Count > 0)
            {
                var current = stack.Pop();
                yield return current;
                for (var i = current.Children.Count - 1; i >= 0; i--)
                    stack.Push(current.Children[i]);
            }
        }

        public static IEnumerable<NTreeNode<T>> ScanPostOrder(NTreeNode<T> node)
        {
            if (node == null) yield break;
            foreach (var child in node.Children.ToList())
            foreach (var descendant in ScanPostOrder(child))
                yield return descendant;
            yield return node;
        }

        /// <summary>The node, then its children, then their children, level by level.</summary>
        public static IEnumerable<NTreeNode<T>> ScanLevelOrder(NTreeNode<T> node)
        {
            if (node == null) yield break;
            var queue = new Queue<NTreeNode<T>>();
            queue.Enqueue(node);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                yield return current;
                foreach (var child in current.Children)
                    queue.Enqueue(child);
            }
        }

        /// <summary>The nodes without children under <paramref name="node"/> (the node itself when it has none), from the left.</summary>
        public static IEnumerable<NTreeNode<T>> ScanLeafNodesOnly(NTreeNode<T> node)
            => ScanPreOrder(node).Where(n => n.IsLeafNode);

        /// <summary>The node's parents, nearest first, up to and including the root.</summary>
        public static IEnumerable<NTreeNode<T>> GetEnumeratorForNodeParents(NTreeNode<T> node)
        {
            for (var parent = node?.Parent; parent != null; parent = parent.Parent)
                yield return parent;
        }

        /// <summary>The nodes from the top of the path (the root's child) down to and including <paramref name="node"/>; the root itself is left out.</summary>
        public static IEnumerable<NTreeNode<T>> GetEnumeratorForPathToNode(NTreeNode<T> node)
        {
            var path = new List<NTreeNode<T>>();
            for (var current = node; current != null && current.Parent != null; current = current.Parent)
                path.Add(current);
            path.Reverse();
            return path;
        }
    }
}
