/*
 * Extends ICubeMappingSetFactory with a method that builds a CubeMappingSet from a set of resource
 * references.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.ImportExport
{
    public interface IImportCubeMappingSetFactory : ICubeMappingSetFactory
    {
        CubeMappingSet Create(IEnumerable<IResourceReference> resources);
    }
}
