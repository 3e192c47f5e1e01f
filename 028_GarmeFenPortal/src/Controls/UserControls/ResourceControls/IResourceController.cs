/*
 * Controller that exposes a generic resource instance and creates filter providers.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public interface IResourceController : IController
    {
        Resource GenericResourceInstance { get; }
        IFilterProvider CreateFilterProvider();
    }
}
