/*
 * Applies a remap node's stored mapping to a schema object against the cube definition and returns
 * what the node's ApplyMappingTo reports, forwarding the forest and connection provider to the
 * base action.
 */
using GarmeFen.Resources.ImportExport;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers
{
  public class RemapSchemaObjectsAction : SchemaObjectsAction
  {
    public RemapSchemaObjectsAction(ISchemaRemapForest schemaRemapForest,
      IConnectionResourceProvider connectionResourceProvider)
      : base(schemaRemapForest, connectionResourceProvider)
    {
    }

    protected override bool ApplyAction(SchemaRemapNode remapNode, IRemappableSchemaObject schemaObject,
      ICubeDefinition cubeDef)
    {
      return remapNode.ApplyMappingTo(schemaObject, cubeDef);
    }
  }
}
