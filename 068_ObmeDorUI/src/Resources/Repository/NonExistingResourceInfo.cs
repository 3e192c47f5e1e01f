/*
 * Null-object result for a lookup that found nothing: every property returns null, so callers test
 * Id.HasValue or the concrete type.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources.Repository
{
    internal class NonExistingResourceInfo : IResourceInfo
    {
        public Guid? Id
        {
            get { return null; }
        }

        public string Name { get { return null; } }

        public DomainObjectId DomainId { get { return null; } }

        public string ResourceType { get { return null; } }
    }
}
