/*
 * Builds a remap tree of missing objects only. It takes the base builder's representative nodes
 * and keeps those whose original name no longer exists in the target cube, so objects still
 * present in the cube never enter the tree.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers
{
    public class MissingSchemaRemapTreeBuilder : SchemaRemapTreeBuilder
    {
        public MissingSchemaRemapTreeBuilder(ConnectionKey connectionKey, ICubeDefinition cubeDef, IConnectionResourceProvider resourceProvider) : base(connectionKey, cubeDef, resourceProvider)
        {
        }

        protected override HashSet<SchemaRemapNode> BuildRepresentativeSchemaNodesFromResourceSchemaObjects()
        {
            return base.BuildRepresentativeSchemaNodesFromResourceSchemaObjects().Where(n => !n.OriginalExistsInCube(CubeDef)).ToHashSet();
        }
    }
}
