/*
 * Applies a subclass-defined action to a resource's schema objects for every connection in a
 * schema remap forest. Only resources implementing ISchemaObjectContainer are processed. For each
 * remap tree, the tree's connection is resolved to a cube definition, the container's remappable
 * objects for that connection are collected, and each object is offered to the tree's nodes
 * through ApplyAction. Subclasses may override the node order and which objects are selected. The
 * result is true if any ApplyAction call returned true.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using GarmeFen.Resources.SchemaRemapping;
using Pelvazo.Collections.Trees;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers;

public abstract class SchemaObjectsAction : IResourceAction
{
    private ISchemaRemapForest schemaRemapForest;
    private readonly IConnectionResourceProvider connectionResourceProvider;

    protected SchemaObjectsAction(ISchemaRemapForest schemaRemapForest, IConnectionResourceProvider connectionResourceProvider)
    {
        this.schemaRemapForest = schemaRemapForest;
        this.connectionResourceProvider = connectionResourceProvider;
    }

    public bool Execute(Resource resource)
    {
        // Resources that are not schema object containers are left unchanged and yield false.
        return resource is ISchemaObjectContainer schemaObjectContainer && (ExecuteForEveryConnection(schemaObjectContainer));
    }

    private bool ExecuteForEveryConnection(ISchemaObjectContainer schemaObjectContainer)
    {
        var result = false;
        foreach (var tree in schemaRemapForest.RemapTrees)
        {
            var cubeDefinition = CubeDefinition(tree.Key);
            // ToList snapshots the objects before any ApplyAction call runs.
            foreach (var schemaObject in SchemaObjects(schemaObjectContainer, tree.Key).ToList())
            {
                // Any stops at the first node whose action returns true, so each object is handled
                // by at most one node. For example, if nodes A, B and C are offered an object and
                // B succeeds, C is never tried.
                var r = SchemaRemapNodes(tree).Any(remapNode => ApplyAction(remapNode, schemaObject, cubeDefinition));
                result |= r;
            }
        }

        return result;
    }

    protected virtual IEnumerable<SchemaRemapNode> SchemaRemapNodes(KeyValuePair<ConnectionKey, SchemaRemapTree> tree)
    {
        // Pre-order offers each object to a parent node before its children.
        return tree.Value.PreOrderTree();
    }

    protected virtual IEnumerable<IRemappableSchemaObject> SchemaObjects(ISchemaObjectContainer schemaObjectContainer, ConnectionKey connectionKey)
    {
        return schemaObjectContainer.GetSchemaObjects(connectionKey, new RemappableSchemaObjectFactory());
    }

    protected ICubeDefinition CubeDefinition(ConnectionKey connectionKey)
    {
        // First throws if no configured connection matches the tree's key.
        var connectionInfo = connectionResourceProvider.Connections.First(info => connectionKey.Equals(info.Key()));
        return CubeDefinitionFactory.GetCubeDef(connectionInfo);
    }

    protected abstract bool ApplyAction(SchemaRemapNode remapNode, IRemappableSchemaObject schemaObject, ICubeDefinition cubeDef);
}
