/*
 * Holds a copy of a resource cut loose from its parent and policy, so it can be XML-serialized on
 * its own. Serialization runs through a SerializableResourceProperty wrapper, while the Resource
 * property itself is ignored.
 */
using System;
using System.Xml.Serialization;
using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources
{
    [Serializable]
    public class DisconnectedResource<T> where T : Resource
    {
        public DisconnectedResource() { }

        public DisconnectedResource(T resource, bool suppressClone = false)
        {
            // When suppressClone is true, the caller's own instance is stored, so its Parent and
            // Policy are cleared in place.
            Resource = suppressClone ? resource : (T) resource.Clone();
            Resource.Properties.Parent = null;
            Resource.Properties.Policy.Value = null;
        }

        [XmlIgnore] public T Resource { get; private set; }

        public Guid Id => Resource.Id;

        public SerializableResourceProperty<T> SerializableResource
        {
            [ForXmlSerializationOnly]
            get => new(Resource);
            [ForXmlSerializationOnly]
            set => Resource = value.Resource;
        }
    }
}
