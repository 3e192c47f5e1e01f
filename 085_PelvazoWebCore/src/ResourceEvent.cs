/*
 * Base for client events about a resource. The constructor copies id, parent id, name, description
 * and type out of ResourceProperties, so the event holds plain values rather than the properties
 * object.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core
{
    [UsedInTypeScript]
    public abstract class ResourceEvent : IClientEvent
    {
        protected ResourceEvent(ResourceProperties resourceProperties)
        {
            Id = resourceProperties.Id;
            // Reads Parent.Id, Name.Value and Description.Value, so each of those must be non-null
            // on the properties or the constructor throws.
            ParentId = resourceProperties.Parent.Id;
            Name = resourceProperties.Name.Value;
            Description = resourceProperties.Description.Value;
            Type = resourceProperties.ResourceType;
        }

        public Guid Id { get; private set; }
        public Guid ParentId { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// Description alone stays settable after construction; the other fields are fixed.
        /// </summary>
        public string Description { get; set; }
        public string Type { get; private set; }
    }
}
