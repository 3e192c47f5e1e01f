/*
 * Gets the view state for an MVC request from its view state info, a view state repository and the
 * controller type.
 */
using System;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    public interface IMvcRequestViewStateProvider
    {
        IViewState GetViewState(RequestViewStateInfo viewStateInfo, IViewStateRepository viewStateRepository, Type controllerType);
    }
}
