/*
 * Adapts an Analysis resource to the filter placeholder helper. The main constructor casts the
 * analysis to CellSetResource, hands its Filters and the page services to the base class, and
 * installs a measure group provider bound to the same resource. The second constructor passes only
 * the state pocket and sets no provider of its own.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
    internal class AnalysisFiltersPlaceholderHelper : FilterCollectionPlaceholderHelper
    {
        public AnalysisFiltersPlaceholderHelper(Analysis resource, IStatePocket statePocket,
                                                ICubeConnectionInfo connection, TemplateInstanceStackController tiesController,
                                                IDictionary<Guid, int> placeholderSizes)
            : base(((CellSetResource)resource).Filters, statePocket, connection, tiesController, placeholderSizes)
        {
            MeasureGroupsProvider = new CellSetActiveMeasureGroupsProvider(resource);
        }

        public AnalysisFiltersPlaceholderHelper(IStatePocket statePocket) : base(statePocket)
        {
        }
    }

    internal class CellSetActiveMeasureGroupsProvider : IActiveMeasureGroupsProvider
    {
        public CellSetActiveMeasureGroupsProvider(CellSetResource resource)
        {
            _resource = resource;
        }

        public ActiveMeasureGroupsInfo GetMeasureGroupsInfo()
        {
            // Each call builds new info from the resource's current measure groups, so changes to
            // the query show up without any cache to clear.
            return ActiveMeasureGroupsInfo.Build(_resource.QueryMeasureGroups());
        }

        private readonly CellSetResource _resource;
    }
}
