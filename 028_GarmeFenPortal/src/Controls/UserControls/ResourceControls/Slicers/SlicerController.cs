/*
 * A resource controller for slicer resources that is bound to a state-pocket key. Its filter
 * provider wraps the slicer resource instance together with the connections from the simple slicer
 * controller found through the parent state pocket.
 */
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Resources;
using GarmeFen.Resources.Slicers;
using Pelvazo.Exceptions;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Slicers
{
	public class SlicerController : ResourceController<Slicer>
	{
		public SlicerController(string statePocketKey) : base(statePocketKey)
		{
			// default
		}

		/// <summary>
		/// allowInitialize is passed through to the base controller unchanged.
		/// </summary>
		public SlicerController(string statePocketKey, bool allowInitialize) : base(statePocketKey, allowInitialize)
		{
			// default
		}

		public override IFilterProvider CreateFilterProvider()
		{
			SimpleSlicerController simpleSlicerController = SimpleSlicerController.FromParentStatePocket(StatePocket);
			// The simple slicer controller is looked up from the parent of this controller's
			// StatePocket, not from the pocket itself.
			return new SlicerFilterProvider(ResourceInstance, simpleSlicerController.GetConnections);
		}
	}
}
