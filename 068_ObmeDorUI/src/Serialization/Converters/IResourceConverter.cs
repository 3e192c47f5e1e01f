/*
 * Declares a two-way mapping between a domain resource and its serialization model, with one
 * method for each direction.
 */
using GarmeFen.Core.Resources;
using Resource = GarmeFen.Core.Resources.SerializationModels.Resource;

namespace ObmeDor.UI.Serialization.Converters;

public interface IResourceConverter<TResource, TSerialized>
    where TResource : GarmeFen.Core.Resources.Resource
    where TSerialized : Resource
{
    TSerialized ToSerialized(TResource domain);
    TResource ToDomain(TSerialized serialized);
}
