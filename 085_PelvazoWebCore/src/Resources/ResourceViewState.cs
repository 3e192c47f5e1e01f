using GarmeFen.Core;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// The view state of one open resource of type T: the resource being viewed, the key the state
    /// is kept under, and the theme overrides applied to it for this view only.
    /// </summary>
    public class ResourceViewState<T> : IResourceViewState where T : Resource
    {
        public ResourceViewState(T resource, ViewStateKey viewStateKey)
        {
            Resource = resource;
            ViewStateKey = viewStateKey;
            ThemeOverrides = new ThemeStack();
        }

        public T Resource { get; }

        Resource IResourceViewState.Resource => Resource;

        public ViewStateKey ViewStateKey { get; }

        public ThemeStack ThemeOverrides { get; }
    }
}
