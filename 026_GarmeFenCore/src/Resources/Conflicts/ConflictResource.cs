using System;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources.Conflicts
{
    /// <summary>
    /// Holds two copies of a resource that clashed (the existing one and the one that came in by
    /// import or paste) as its children until the user keeps one (IConflictResolver); 085 labels
    /// the child that is IncomingResource as the incoming copy.
    /// </summary>
    [Serializable]
    [ResourceTypeInfo(typeof(ConflictResourceTypeInfo))]
    public class ConflictResource : Resource
    {
        public PersistedObjectReference<Resource> OriginalResource { get; set; }
        public PersistedObjectReference<Resource> IncomingResource { get; set; }
    }
}
