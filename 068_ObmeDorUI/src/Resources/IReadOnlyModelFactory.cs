/*
 * Builds an IReadOnlyModel from either a ModelResource or a PublishedModelResource, passed as a
 * OneOf.
 */
using OneOf;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources
{
    public interface IReadOnlyModelFactory
    {
        IReadOnlyModel Create(OneOf<ModelResource, PublishedModelResource> model);
    }
}
