/*
 * Wraps a dashboard cell's resource view state together with the cell's slicer. It answers whether
 * the cell takes query parameters and which cube connections it uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class DashboardCellViewState : IViewStateWithSlicer
    {
        public DashboardCellViewState(ViewStateKey viewStateKey, IResourceViewState resourceViewState, 
            Slicer slicer)
        {
            ViewStateKey = viewStateKey;
            ResourceViewState = resourceViewState;
            Slicer = slicer;
        }

        public ViewStateKey ViewStateKey { get; }

        public IResourceViewState ResourceViewState { get; }

        public Slicer Slicer { get; }
        
        /// <summary>
        /// FirstOrDefault yields false when the Maybe sequence holds no slicer.
        /// </summary>
        public bool HasCellSlicers => Slicer.Maybe().Select(HasSliceGroups).FirstOrDefault();

        /// <summary>
        /// True when any of three sources supplies parameters, checked in order and
        /// short-circuited: the cell slicer has slice groups, the inner view state's own slicer has
        /// slice groups, or the resource's top-level query parts contain parameterized template
        /// instances.
        /// </summary>
        public bool HasQueryParameters =>
            HasCellSlicers || ResourceViewState.IfIs<IViewStateWithSlicer>(vs => HasSliceGroups(vs.Slicer))
            || ResourceViewState.Resource.IfIs((IQueryPartContainer c) => Pelvazo.Query.QueryParts.QueryParameterFinder
                .FindParameterizedTemplateInstances(c.TopLevelQueryParts()).Any());

        private static bool HasSliceGroups(Slicer slicer) => slicer.SliceGroups.Any();

        /// <summary>
        /// Falls back to an empty sequence when the inner view state does not expose connections.
        /// </summary>
        public IEnumerable<ICubeConnectionInfo> Connections => 
            (ResourceViewState as IHasConnectionsViewState)?.Connections ?? Array.Empty<ICubeConnectionInfo>();
    }
}
