using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Pelvazo.Collections.Trees
{
    /// <summary>
    /// A node of an <see cref="NTree{T}"/>: a value and an ordered list of children. Only the value and the
    /// children are serialized; after loading, <see cref="NTree{T}.ResetParents"/> links the parents again.
    /// </summary>
    [Serializable]
    public class NTreeNode<T> where T : ICloneable
    {
        private List<NTreeNode<T>> _children = new List<NTreeNode<T>>();

        [NonSerialized] private NTreeNode<T> _parent;
        [NonSerialized] private NTree<T> _ownerTree;

        public NTreeNode()
        {
        }

        public NTreeNode(T nodeValue)
        {
            NodeValue = nodeValue;
        }

        public T NodeValue { get; set; }

        /// <summary>The children in order. Change them through the node's methods, which keep the parent links.</summary>
        public List<NTreeNode<T>> Children
        {
            get => _children;
            set => _children = value ?? new List<NTreeNode<T>>();
        }

        [XmlIgnore, JsonIgnore]
        public NTreeNode<T> Parent
        {
            get => _parent;
            set => _parent = value;
        }

        /// <summary>The tree whose root this node is under; null for a node not in a tree.</summary>
        [XmlIgnore, JsonIgnore]
        public NTree<T> OwnerTree
        {
            get
            {
                var node = this;
                while (node._parent != null)
                    node = node._parent;
                return node._ownerTree;
            }
        }

        internal void SetOwnerTree(NTree<T> tree) => _ownerTree = tree;

        [XmlIgnore, JsonIgnore]
        public bool IsRoot => _parent == null;

        [XmlIgnore, JsonIgnore]
        public bool HasChildren => _children.Count > 0;

        [XmlIgnore, JsonIgnore]
        public bool IsLeafNode => _children.Count == 0;

        /// <summary>The number of parents above the node: 0 for a root.</summary>
        [XmlIgnore, JsonIgnore]
        public int Level
        {
            get
            {
                var level = 0;
                for (var p = _parent; p != null; p = p._parent)
                    level++;
                return level;
            }
        }

        /// <summary>The node's index in its parent's children; 0 for a root.</summary>
        [XmlIgnore, JsonIgnore]
        public int SiblingIndex => _parent == null ? 0 : _parent._children.IndexOf(this);

        /// <summary>The node's index among all nodes of its level in the tree, from the left.</summary>
        [XmlIgnore, JsonIgnore]
        public int LevelIndex
        {
            get
            {
                var tree = OwnerTree;
                var nodesAtLevel = tree != null
                    ? tree.GetEnumeratorForNodesAtLevel(Level)
                    : NTree<T>.ScanLevelOrder(this.Root()).Where(n => n.Level == Level);
                return nodesAtLevel.TakeWhile(n => !ReferenceEquals(n, this)).Count();
            }
        }

        /// <summary>Whether the node is its parent's last child.</summary>
        [XmlIgnore, JsonIgnore]
        public bool IsLastBorn => _parent != null && ReferenceEquals(_parent._children[_parent._children.Count - 1], this);

        /// <summary>The parent's other children, in order.</summary>
        [XmlIgnore, JsonIgnore]
        public IEnumerable<NTreeNode<T>> Siblings
            => _parent == null ? Enumerable.Empty<NTreeNode<T>>() : _parent._children.Where(c => !ReferenceEquals(c, this));

        public NTreeNode<T> AddChild(NTreeNode<T> child)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            Detach(child);
            _children.Add(child);
            child._parent = this;
            return child;
        }

        public void AddChildren(IEnumerable<NTreeNode<T>> children)
        {
            foreach (var child in children.ToList())
                AddChild(child);
        }

        public NTreeNode<T> InsertChild(int index, NTreeNode<T> child)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            if (ReferenceEquals(child._parent, this) && _children.IndexOf(child) < index)
                index--;
            Detach(child);
            _children.Insert(index, child);
            child._parent = this;
            return child;
        }

        public void InsertChildren(int index, IEnumerable<NTreeNode<T>> children)
        {
            foreach (var child in children.ToList())
            {
                InsertChild(index, child);
                index = child.SiblingIndex + 1;
            }
        }

        public bool RemoveChild(NTreeNode<T> child)
        {
            if (child == null || !_children.Remove(child)) return false;
            child._parent = null;
            return true;
        }

        public void RemoveChildren(IEnumerable<NTreeNode<T>> children)
        {
            foreach (var child in children.ToList())
                RemoveChild(child);
        }

        /// <summary>Puts <paramref name="node"/> between this node and its children: it takes them all and becomes the only child.</summary>
        public void Splice(NTreeNode<T> node)
        {
            if (node == null) throw new ArgumentNullException(nameof(node));
            var children = _children.ToList();
            RemoveChildren(children);
            node.AddChildren(children);
            AddChild(node);
        }

        private static void Detach(NTreeNode<T> node) => node._parent?.RemoveChild(node);

        private NTreeNode<T> Root()
        {
            var node = this;
            while (node._parent != null)
                node = node._parent;
            return node;
        }

        public override string ToString() => NodeValue?.ToString() ?? string.Empty;
    }
}
