/*
 * Manages view state per state pocket: gets or creates it by pocket key, reads the existing one
 * from a pocket, or clears it.
 */
using GarmeFen.Portal.Controls;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    public interface IStatePocketViewStateProvider
    {
        IViewState GetOrCreate(string statePocketKey);
        IViewState GetExistingViewState(IStatePocket statePocket);
        void ClearViewState(IStatePocket statePocket);
    }
}
