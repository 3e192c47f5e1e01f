/*
 * Holds one remap tree per connection key in a concurrent dictionary, so each tree is built on
 * first request and then reused. Callers get or build a tree through a builder, prune every tree
 * with one predicate, drop a connection's tree, or find a node by id with a pre-order walk of that
 * connection's tree.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.MissingMembers
{
  /// <summary>
  /// Manages schema remaps for multiple connections (<see cref="SchemaRemapTree"/> instances)
  /// for a query with missing members.
  /// </summary>
  public class SchemaRemapForest : ISchemaRemapForest
  {
    /// <summary>
    /// The concurrent map lets GetOrBuildTree run from several threads, though under contention the
    /// builder may run more than once for the same key.
    /// </summary>
    private readonly ConcurrentDictionary<ConnectionKey, SchemaRemapTree> _trees
      = new ConcurrentDictionary<ConnectionKey, SchemaRemapTree>();

    public IEnumerable<KeyValuePair<ConnectionKey, SchemaRemapTree>> RemapTrees
    {
      get { return _trees; }
    }

    public void Clear()
    {
      _trees.Clear();
    }

    public void PruneTrees(Func<SchemaRemapNode, bool> removePredicate)
    {
      foreach (SchemaRemapTree tree in _trees.Values)
      {
        tree.Prune(removePredicate);
      }
    }

    public void RemoveMappingsForConnection(ConnectionKey connectionKey)
    {
      _trees.TryRemove(connectionKey, out _);
    }

    public SchemaRemapTree GetOrBuildTree(ConnectionKey connectionKey, ISchemaRemapTreeBuilder schemaRemapTreeBuilder)
    {
      return _trees.GetOrAdd(connectionKey, (_) => schemaRemapTreeBuilder.BuildTree());
    }

    public SchemaRemapNode GetNodeById(ConnectionKey connectionKey, Guid nodeId)
    {
      if (!_trees.TryGetValue(connectionKey, out SchemaRemapTree tree))
      {
        return null;
      }

      // Returns null both when the connection has no tree and when no node in it carries the id.
      return tree.PreOrderTree().FirstOrDefault(n => n.Id == nodeId);
    }
  }
}
