/*
 * Slicer view state whose Slicer is the resource itself and whose connections are the slicer's
 * own, plus a factory that ignores the state pocket key.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Slicers;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates.Slicers
{
	public class SlicerResourceViewState : ResourceViewState<Slicer>, IViewStateWithSlicer
	{
		public SlicerResourceViewState(Slicer resource, ViewStateKey viewStateKey)
			: base(resource, viewStateKey)
		{
		}

		public Slicer Slicer
		{
			get
			{
				return this.Resource;
			}
		}

		public IEnumerable<ICubeConnectionInfo> Connections
		{
			get
			{
				return this.Resource.Connections;
			}
		}
	}

	public class SlicerResourceViewStateFactory : IResourceViewStateFactory<Slicer>
	{
		public IResourceViewState Create(Slicer resource, ViewStateKey viewStateKey)
		{
			return new SlicerResourceViewState(resource, viewStateKey);
		}

		public IResourceViewState CreateForStatePocket(Slicer resource, ViewStateKey viewStateKey, string statePocketKey)
		{
			// The state pocket key is dropped, so both methods return the same kind of view state.
			return this.Create(resource, viewStateKey);
		}
	}
}
