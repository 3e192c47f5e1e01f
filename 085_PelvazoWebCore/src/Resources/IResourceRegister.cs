/*
 * Declares registration of a resource type with its view state factory, optionally with a view
 * module as well. The generic constraints require the factory to be built for the same resource
 * type.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceRegister
    {
        void Resource<TResource, TViewStateFactory>() where TResource : Resource where TViewStateFactory : IResourceViewStateFactory<TResource>;
        void Resource<TResource, TViewStateFactory, TModule>() where TResource : Resource where TViewStateFactory : IResourceViewStateFactory<TResource> where TModule : IViewModule;
    }
}
