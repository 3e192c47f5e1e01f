/*
 * Holds the root nodes of one connection's remap tree and exposes them to XML serialization
 * through a wrapper list. Pruning runs bottom-up: each root first prunes its own subtree, and then
 * roots left without children that match the predicate are removed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Resources.MissingMembers
{
  /// <summary>
  /// Represents a <see cref="SchemaRemapNode"/> tree, remapping a query with missing members for a certain connection.  
  /// </summary>
  [Serializable]
  public class SchemaRemapTree : ITree<SchemaRemapNode>
  {
    private readonly List<SchemaRemapNode> _rootNodes = new List<SchemaRemapNode>();

    public SchemaRemapTree([NotNull] IEnumerable<SchemaRemapNode> rootNodes)
    {
      if (rootNodes == null) throw new ArgumentNullException("rootNodes");

      _rootNodes.AddRange(rootNodes);

      foreach (SchemaRemapNode rootNode in _rootNodes)
      {
        // Detaches each root from any earlier parent so the roots sit at the top of this tree.
        rootNode.Parent = null;
      }
    }

    public IEnumerable<SchemaRemapNode> RootNodes
    {
      get { return _rootNodes; }
    }

    public void Prune(Func<SchemaRemapNode, bool> removePredicate)
    {
      foreach (SchemaRemapNode node in _rootNodes)
      {
        node.Prune(removePredicate);
      }

      // A root that still has children is kept even when the predicate matches it.
      _rootNodes.RemoveAll(node => node.Children.None() && removePredicate(node));
    }
    
    [ForXmlSerializationOnly]
    public SchemaRemapTree()
    {      
    }

    [XmlElement("RootNodes")]
    public SerializableUnknownTypeList<SchemaRemapNode> SerializableRootNodes
    {
      get { return new SerializableUnknownTypeList<SchemaRemapNode>(_rootNodes); }
      set
      {
        // Deserializing replaces the roots outright, and a null list leaves the tree empty.
        _rootNodes.Clear();
        if (value != null)
        {
          _rootNodes.AddRange(value);
        }
      }
    }
  }
}
