using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// Populates a set of ICubeMappings
    /// </summary>
    public interface ICubeMappingSetFactory
    {
        /// <summary>
        /// Returns a sequence; each mapping covers one dataset's connection, as ICubeMapping
        /// describes.
        /// </summary>
        IEnumerable<ICubeMapping> CreateCubeMappings(IEnumerable<IResourceReference> resources);
    }
}
