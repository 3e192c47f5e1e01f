/*
 * Keeps one SchemaRemapTree per ConnectionKey. Trees are fetched or built on demand through a
 * supplied builder, nodes are found by connection and Guid, and trees can be pruned by predicate,
 * dropped per connection or all cleared.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Query;

namespace GarmeFen.Resources.MissingMembers
{
    public interface ISchemaRemapForest
    {
        void Clear();
        void PruneTrees(Func<SchemaRemapNode, bool> removePredicate);
        void RemoveMappingsForConnection(ConnectionKey connectionKey);
        SchemaRemapTree GetOrBuildTree(ConnectionKey connectionKey, ISchemaRemapTreeBuilder schemaRemapTreeBuilder);
        SchemaRemapNode GetNodeById(ConnectionKey connectionKey, Guid nodeId);
        IEnumerable<KeyValuePair<ConnectionKey, SchemaRemapTree>> RemapTrees { get; }
    }
}
