/*
 * Prepares per-cell session state for a dashboard whose state lives in static state pockets. For
 * each cell it creates a child pocket keyed by the dashboard key plus the cell id and records it
 * under the dashboard pocket. It then wires slicer and resource filter providers, stores the
 * resource reference, copies theme overrides, and sets the title context for the title cell. The
 * filter providers come from a private provider subclass that builds inter-cell filters bound back
 * to this manager.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;
using Pelvazo.Reflection;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public class StatePocketDashboardCellManager : IDashboardCellManager
    {
        private readonly string _statePocketKey;
        private readonly Dashboard _dashboard;
        private readonly IDashboardCellThemeOverrides _cellThemeOverrides;

        public StatePocketDashboardCellManager(string statePocketKey,
                                               Dashboard dashboard,
                                               IDashboardCellThemeOverrides cellThemeOverrides)
        {
            _statePocketKey = statePocketKey;
            _dashboard = dashboard;
            _cellThemeOverrides = cellThemeOverrides;
        }

        /// <summary>
        /// Runs the per-cell setup for every entry in the dashboard's CellInformation, keyed by
        /// cell instance id.
        /// </summary>
        public void EnsureCellSetup()
        {
            _dashboard.CellInformation.ForEach(i => EnsureCellSetup(i.Key, i.Value));
        }

        public void EnsureCellSetup(Guid cellInstanceId, DashboardCellInfo cellInfo)
        {
            var cellStatePocketKey = BuildCellStatePocketKey(cellInstanceId);
            // The dashboard pocket must already exist. Only the cell pocket is created here if it
            // is missing.
            var dashboardStatePocket = StaticStatePocketProvider.GetExisting(_statePocketKey);
            var statePocket = StaticStatePocketProvider.GetOrCreate(cellStatePocketKey);
            dashboardStatePocket.ChildKeys()[cellInstanceId.ToString()] = cellStatePocketKey;

            var filterable = cellInfo.Resource as IFilterable;
            // Filters are wired only when the resource is filterable and has no providers yet, so
            // calling setup again does not add a second set.
            if (filterable != null && filterable.FilterProviders.None())
            {
                if(cellInfo.Slicers != null)
                {
                    SimpleSlicerController.SetupSlicer(cellInfo.Resource, cellStatePocketKey, new Slicer[] {(Slicer)cellInfo.Slicers});
                    // The slicer's own resource gets the slicer-specific providers, replacing any
                    // it had, while the cell resource gets its providers appended below.
                    cellInfo.Slicers.ResourceForWrite.FilterProviders.ReplaceWith(GetFilterProvidersForCellSlicer(cellInstanceId));
                }

                filterable.FilterProviders.AddRange(GetFilterProvidersForCellResource(cellInstanceId));
            }

            statePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] = cellInfo.ResourceReference;
            _cellThemeOverrides.ForCell(cellInstanceId).ForEach(statePocket.GetThemeOverrides().AddTheme);

            if (cellInstanceId == Dashboard.TitleCellInstanceId)
            {
                RichTextObjectView.SetTitleContext(cellStatePocketKey, _dashboard);
            }
        }

        /// <summary>
        /// Plugs this manager into the base provider logic. The inter-cell filter provider it hands
        /// back is a ControllerInterCellFilterProvider bound to the dashboard, the cell and this
        /// manager.
        /// </summary>
        private class FilterProviderProvider : DashboardCellFilterProviderProviderBase
        {
            private StatePocketDashboardCellManager _cellManager;

            public FilterProviderProvider(Dashboard dashboard, StatePocketDashboardCellManager cellManager) : base(dashboard)
            {
                _cellManager = cellManager;
            }

            protected override IFilterProvider InterCellFilterProvider(Dashboard dashboard, Guid cellInstanceId)
            {
                return new ControllerInterCellFilterProvider(dashboard, cellInstanceId, _cellManager);
            }
        }

        public IEnumerable<IFilterProvider> GetFilterProvidersForCellSlicer(Guid cellInstanceId)
        {
            return new FilterProviderProvider(_dashboard, this).FilterProvidersForCellSlicer(cellInstanceId);
        }

        public IEnumerable<IFilterProvider> GetFilterProvidersForCellResource(Guid cellInstanceId)
        {
            return new FilterProviderProvider(_dashboard, this).FilterProvidersForCellResource(cellInstanceId);
        }

        /// <summary>
        /// Plain concatenation of the dashboard key and the Guid's default string. Key K and a cell
        /// id give K followed by the 36-character hyphenated Guid.
        /// </summary>
        public string BuildCellStatePocketKey(Guid cellInstanceId)
        {
            return _statePocketKey + cellInstanceId;
        }
    }
}
