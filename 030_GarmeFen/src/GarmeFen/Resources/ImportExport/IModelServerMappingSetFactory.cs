/*
 * Builds a ModelServerMappingSet from a sequence of resource references.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.ImportExport
{
    public interface IModelServerMappingSetFactory
    {
        ModelServerMappingSet Create(IEnumerable<IResourceReference> resources);
    }
}
