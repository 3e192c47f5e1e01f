/*
 * A connections view state that also exposes a slicer.
 */
using GarmeFen.Resources.Slicers;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
	public interface IViewStateWithSlicer : 
        IHasConnectionsViewState
    {
		Slicer Slicer { get; }
	}
}
