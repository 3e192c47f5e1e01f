/*
 * Schema-object action that removes measure references which remain broken after remapping. It
 * narrows the base action on both sides: schema objects must be used as measures, and remap nodes
 * must carry the Measure flag while their mapped name is absent from that tree's cube. Matching
 * pairs are handed to ApplyRemoveTo.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Exceptions;
using Pelvazo.Olap;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers
{
    public class RemoveBrokenFormattingAction : SchemaObjectsAction
    {
        public RemoveBrokenFormattingAction(ISchemaRemapForest schemaRemapForest, IConnectionResourceProvider connectionResourceProvider) : base(schemaRemapForest, connectionResourceProvider)
        {
        }

        protected override IEnumerable<IRemappableSchemaObject> SchemaObjects(ISchemaObjectContainer schemaObjectContainer, ConnectionKey connectionKey)
        {
            return base.SchemaObjects(schemaObjectContainer, connectionKey)
                .Where(o => o.Usage == SchemaObjectUsages.Measure);
        }

        protected override IEnumerable<SchemaRemapNode> SchemaRemapNodes(KeyValuePair<ConnectionKey, SchemaRemapTree> tree)
        {
            return base.SchemaRemapNodes(tree).Where(n => n.Usage.HasFlag(SchemaObjectUsages.Measure) && !n.MappedExistsInCube(CubeDefinition(tree.Key)));
        }

        protected override bool ApplyAction(SchemaRemapNode remapNode, IRemappableSchemaObject schemaObject, ICubeDefinition cubeDef)
        {
            return remapNode.ApplyRemoveTo(schemaObject);
        }
    }
}
