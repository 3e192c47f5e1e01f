/*
 * Declares view state for a resource that carries the resource itself and its theme overrides.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceViewState : IViewState
    {
        Resource Resource { get; }
        ThemeStack ThemeOverrides { get; }
    }
}
