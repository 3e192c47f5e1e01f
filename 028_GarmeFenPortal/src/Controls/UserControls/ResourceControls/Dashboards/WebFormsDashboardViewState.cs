/*
 * Holds the editing state of a dashboard in the Web Forms portal: a command stack, query design
 * state, the selected cell ids and the chosen cube connection. The selection decides which slicer,
 * filters and connections are active. With nothing selected, the global slicer, the global filters
 * and all accessible connections are used. With one cell selected, that cell's own are used, and
 * with several selected there is no active slicer or filter collection. SetCurrentConnection
 * stores a connection and then pushes the active slicer, connection, slicer query and filters into
 * placeholder helpers. It gets those helpers from the provider using keys derived from the
 * existing state pocket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.QueryDesign;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation.Commands;
using GarmeFen.Presentation.Dashboards;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public class WebFormsDashboardViewState : ResourceViewState<Dashboard>, IWebFormsDashboardViewState, ICommandOwner, IQueryDesignViewState, IHasConnectionsViewState, IViewStateWithSlicer
    {
        private readonly string statePocketKey;
        private readonly IStatePocketProvider statePocketProvider;
        private readonly IPlaceholderHelperProvider placeholderHelperProvider;
        private ICubeConnectionInfo _selectedConnection;

        public WebFormsDashboardViewState(Dashboard resource, ViewStateKey viewStateKey, string statePocketKey, IStatePocketProvider statePocketProvider, IPlaceholderHelperProvider placeholderHelperProvider) : base(resource, viewStateKey)
        {
            this.statePocketKey = statePocketKey;
            this.statePocketProvider = statePocketProvider;
            this.placeholderHelperProvider = placeholderHelperProvider;
            Commands = new CommandStack();
            QueryDesign = new QueryDesignState();
            SelectedCellIds = new List<Guid>();
        }

        public Slicer Slicer
        {
            // Yields null when no slicer is active, and otherwise casts the writable resource to
            // Slicer.
            get { return (Slicer)ActiveSlicer?.ResourceForWrite; }
        }

        public DashboardCellInfo GetCellInfo(Guid instanceId)
        {
            return Resource.CellInformation[instanceId];
        }

        public DashboardCell GetCell(Guid instanceId)
        {
            return Resource.GetCellOrBackgroundCell(instanceId);
        }

        public Theme GetCellTheme(Guid instanceId)
        {
            // The background cell uses the dashboard's local theme instead of per-cell styles.
            if (IsBackgroundCell(instanceId)) return Resource.LocalTheme;

            var cellInfo = GetCellInfo(instanceId);

            // A missing cell info yields a fresh default Theme rather than null.
            return cellInfo == null ? new Theme() : cellInfo.CellStyles;
        }

        public DashboardAppearance Appearance
        {
            get
            {
                return Resource.Appearance;
            }
        }

        public bool ShowSlicersInline
        {
            get
            {
                return Resource.ShowSlicersInline;
            }
            set
            {
                Resource.ShowSlicersInline = value;
            }
        }

        private bool IsBackgroundCell(Guid instanceId)
        {
            return instanceId == Resource.Layout.BackgroundCell.InstanceId;
        }

        public CommandStack Commands { get; }
        
        public QueryDesignState QueryDesign { get; }
        /// <summary>
        /// The connection is stored before the helpers are updated, because
        /// UpdatePlaceholderHelpers reads CurrentConnection, which matches against this stored
        /// value.
        /// </summary>
        public void SetCurrentConnection(ICubeConnectionInfo connection)
        {
            _selectedConnection = connection;
            var slicerHelper = SlicerQueryPlaceholderHelper();
            var filterHelper = (FilterCollectionPlaceholderHelper)placeholderHelperProvider.ForStatePocket(FiltersStatePocketKey);
            UpdatePlaceholderHelpers(slicerHelper, filterHelper);
        }

        public QueryPlaceholderDiagnosis QueryPlaceholderDiagnosis()
        {
            // Returns null when there is no active slicer or its resource is not a Slicer, for
            // example when several cells are selected.
            if (!(ActiveSlicer?.ResourceForRead is Slicer)) return null;

            return SlicerQueryPlaceholderHelper().QueryPlaceholderDiagnosis(Resource.AccessibleConnections);
        }

        private SlicerQueryPlaceholderHelper SlicerQueryPlaceholderHelper()
        {
            return (SlicerQueryPlaceholderHelper)placeholderHelperProvider.ForStatePocket(SlicersStatePocketKey);
        }

        public void UpdatePlaceholderHelpers(SlicerQueryPlaceholderHelper slicerHelper, FilterCollectionPlaceholderHelper filterHelper)
        {
            slicerHelper.ResourceReference = ActiveSlicer;
            slicerHelper.Connection = CurrentConnection;
            // Falls back to an empty SlicerQuery if either the slicer or the connection is
            // missing, and otherwise asks the slicer for its available-set query keyed by the
            // connection.
            slicerHelper.Query = ActiveSlicer == null || CurrentConnection == null ? new SlicerQuery() : ((Slicer)ActiveSlicer.ResourceForWrite).GetAvailableSetQuery(CurrentConnection.Key());
            filterHelper.SetFilter(ActiveFilters, CurrentConnection);
        }

        public ICubeConnectionInfo CurrentConnection
        {
            get
            {
                // The stored connection is matched by ViewComparisonString, so an equivalent
                // object from the current connection list is returned. If nothing matches, the
                // first connection that can query is used, ordered by caption.
                var connectionInfo = Connections.FirstOrDefault(connection => _selectedConnection?.ViewComparisonString == connection.ViewComparisonString);
                return connectionInfo
                ?? Connections.Where(c => c.CanQuery()).OrderBy(c => c.BuildCaption()).FirstOrDefault();
            }
        }

        public IEnumerable<ICubeConnectionInfo> Connections
        {
            get
            {
                // We use all connections because the filter is independent of the slicer; it should not matter if the filter uses connections different than those in the slicer
                if (!SelectedCells.Any() || SelectedCells.All(c => c.IsEmpty))
                {
                    return Resource.AccessibleConnections;
                }
                // A connection list is returned only when this yields a cell whose referenced
                // resource exposes cube connections, and otherwise the result is empty.
                var cellInfo = SelectedCells.SingleOrDefaultIfMore();
                if (cellInfo != null)
                {
                    var connectionsResource = cellInfo.ResourceReference?.ResourceForRead as IHasCubeConnections;
                    if (connectionsResource != null)
                    {
                        return connectionsResource.AccessibleConnections;
                    }
                }
                return Enumerable.Empty<ICubeConnectionInfo>();
            }
        }

        private IResourceReference ActiveSlicer
        {
            get
            {
                // With nothing selected the global slicer applies, and with more than one cell
                // selected there is none.
                if (!SelectedCellIds.Any()) return Resource.GlobalSlicer;

                if (!SelectedCellIds.IsSingular()) return null;

                var cellInfo = Resource.GetCellInfo(SelectedCellIds.Single());
                // A selected slicer cell supplies its own reference, while any other cell supplies
                // the slicers attached to it.
                return cellInfo.Resource is Slicer ? cellInfo.ResourceReference : cellInfo.Slicers; // else can be a PivotTable/BarChart etc.
            }
        }

        private FilterCollection ActiveFilters
        {
            get
            {
                if (SelectedCellIds.Any())
                {
                    // Follows the same rule as ActiveSlicer: global filters with no selection, the
                    // cell's filters for one cell, and null for several.
                    return SelectedCellIds.IsSingular() ? Resource.GetCellInfo(SelectedCellIds.Single()).Filters : null;
                }
                return Resource.GlobalFilters;
            }
        }

        private IEnumerable<DashboardCellInfo> SelectedCells
        {
            get
            {
                // This is a deferred query, so each enumeration looks up the cell infos again from
                // the current selected ids.
                return SelectedCellIds.Select(Resource.GetCellInfo);
            }
        }
        public IList<Guid> SelectedCellIds { get; }
        public string FiltersStatePocketKey
        {
            get
            {
                // The filter helper's key is a child key of the dashboard's state pocket.
                return StatePocket.GetChildStatePocketKey("FilterPlaceholderHelperStatePocketKey");
            }
        }

        public string SlicersStatePocketKey
        {
            get
            {
                return SimpleSlicerController.SlicersStatePocketKey(StatePocket);
            }
        }

        private IStatePocket StatePocket
        {
            // The pocket is fetched from the provider on every access rather than cached.
            get { return statePocketProvider.GetExisting(statePocketKey); }
        }
    }
}
