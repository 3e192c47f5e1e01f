/*
 * Snapshot of a persisted resource's id, default-culture name and type, plus a domain id taken
 * from modeller extended properties.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources.Repository
{
    internal class ExistingResourceInfo : IResourceInfo
    {
        public ExistingResourceInfo(ResourceProperties properties)
        {
            Id = properties.Id;
            Name = properties.Name.DefaultCultureValue;
            // DomainId is assigned only inside this callback; when the callback does not run,
            // DomainId stays null.
            properties.ExtendedProperties.Value.IfIs<IModellerResourceProperties>(mp => DomainId = new DomainObjectId(mp.DomainId));
            ResourceType = properties.ResourceType;
        }

        public Guid? Id { get; }
        public string Name { get; }
        public DomainObjectId DomainId { get; private set; }
        public string ResourceType { get; }
    }
}
