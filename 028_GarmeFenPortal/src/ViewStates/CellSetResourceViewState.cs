/*
 * Holds one user's editing state for a cell-set resource: its slicer, a command stack,
 * query-design state, and links to placeholder helpers kept in state pockets. The parent pocket is
 * looked up again on every access through the provider, using the key given at construction, and
 * the filters and slicers child keys come from that pocket. Connection changes and query refreshes
 * reach a helper only when its pocket reports it has been initialized, so a call made before the
 * UI sets up a pocket skips that helper. A diagnosis comes from the slicer helper first; only when
 * it returns null does the cell-set query's last diagnosable exception count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.QueryDesign;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.Charts;
using GarmeFen.Presentation.Commands;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Slicers;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class CellSetResourceViewState : ResourceViewState<CellSetResource>, ICellSetResourceViewState
    {
        /// <summary>
        /// Key of the parent state pocket; the filters and slicers keys are derived from the pocket
        /// this resolves to.
        /// </summary>
        private readonly string _parentStatePocketKey;
        private readonly IStatePocketProvider _statePocketProvider;
        private readonly IPlaceholderHelperProvider _placeholderHelperProvider;

        public CellSetResourceViewState(CellSetResource resource, Slicer slicer, ViewStateKey viewStateKey, string statePocketKey, IStatePocketProvider statePocketProvider, IPlaceholderHelperProvider placeholderHelperProvider): base(resource, viewStateKey)
        {
            _parentStatePocketKey = statePocketKey;
            _statePocketProvider = statePocketProvider;
            _placeholderHelperProvider = placeholderHelperProvider;
            Slicer = slicer;
            Commands = new CommandStack();
            QueryDesign = new QueryDesignState();
        }

        public ICellSetViewState CellSetViewState { get; set; }
        public IChartViewState ChartViewState { get; set; }
        public Slicer Slicer { get; }
        public CommandStack Commands { get; }
        public QueryDesignState QueryDesign { get; }

        public void RefreshPlaceholderHelpers()
        {
            // The filters helper is cast to FilterCollectionPlaceholderHelper, so the filters
            // pocket must hold that helper type.
            if (_placeholderHelperProvider.StatePocketHasBeenInitialized(FiltersStatePocketKey))
            {
                ((FilterCollectionPlaceholderHelper) _placeholderHelperProvider.ForStatePocket(FiltersStatePocketKey)).UpdateQuery();
            }

            // The slicer helper is refreshed independently of the filters helper; either can run
            // without the other.
            if (_placeholderHelperProvider.StatePocketHasBeenInitialized(SlicersStatePocketKey))
            {
                SlicerQueryPlaceholderHelper().UpdateQuery();
            }
        }

        /// <summary>
        /// Sets the resource's own connection first, then pushes the same connection to the
        /// parent-pocket helper, the filters helper and the slicer helper, each only if its pocket
        /// is initialized.
        /// </summary>
        public void SetCurrentConnection(ICubeConnectionInfo connection)
        {
            ((OlapResource)Resource).Connection = connection;

            if (_placeholderHelperProvider.StatePocketHasBeenInitialized(_parentStatePocketKey))
            {
                // The parent-pocket helper is used through the base helper type here, so no cast
                // is needed to set Connection.
                _placeholderHelperProvider.ForStatePocket(_parentStatePocketKey).Connection = connection;
            }

            // The filters helper gets Resource.Filters again together with the new connection, so
            // the filter placeholders are rebuilt for that connection.
            if (_placeholderHelperProvider.StatePocketHasBeenInitialized(FiltersStatePocketKey))
            {
                ((FilterCollectionPlaceholderHelper) _placeholderHelperProvider.ForStatePocket(FiltersStatePocketKey)).SetFilter(Resource.Filters, connection);
            }

            if (_placeholderHelperProvider.StatePocketHasBeenInitialized(SlicersStatePocketKey))
            {
                SlicerQueryPlaceholderHelper().ChangeConnection(connection);
            }
        }

        [CanBeNull]
        public QueryPlaceholderDiagnosis QueryPlaceholderDiagnosis()
        {
            // The slicer diagnosis wins whenever it is non-null; the cell-set query is checked
            // only as a fallback.
            return SlicerQueryPlaceholderHelper().QueryPlaceholderDiagnosis(Connections) ?? CellSetQueryDiagnosisPlaceholderHelper();
        }

        [CanBeNull]
        private QueryPlaceholderDiagnosis CellSetQueryDiagnosisPlaceholderHelper()
        {
            // The query is cast to MdxQuery, so this path expects the resource's query to be an
            // MDX query.
            var lastDiagnosableException = ((MdxQuery)Resource.Query).LastDiagnosableException;
            if (lastDiagnosableException != null)
            {
                // Chooses which helper the diagnosis points at: the filters pocket's helper when
                // the faulty part belongs to the filters, otherwise the helper of the parent
                // pocket itself.
                return new QueryPlaceholderDiagnosis(_placeholderHelperProvider.ForStatePocket(IsErrorInFilters(lastDiagnosableException) ? FiltersStatePocketKey : StatePocket.StatePocketKey), ((MdxQuery)Resource.Query).LastDiagnosableException);
            }
            return null;
        }

        private bool IsErrorInFilters(QueryPartDiagnosisException ex)
        {
            // Walks the filter query parts for the resource's current connection and matches each
            // part's Guid against the exception's FaultyQueryPartId; any match places the error in
            // the filters.
            return Resource.Filters.ForConnection(((OlapResource)Resource).Connection).RecurseOnQuery(qp => qp.Guid == ex.FaultyQueryPartId, null, null, null, null, out _).Any();
        }

        private SlicerQueryPlaceholderHelper SlicerQueryPlaceholderHelper()
        {
            // Cast without a type check, so the slicers pocket must hold a
            // SlicerQueryPlaceholderHelper.
            return (SlicerQueryPlaceholderHelper)_placeholderHelperProvider.ForStatePocket(SlicersStatePocketKey);
        }

        public IEnumerable<ICubeConnectionInfo> Connections => ((OlapResource)Resource).Connections;
        public string FiltersStatePocketKey => StatePocket.GetChildStatePocketKey("Filters");
        public string SlicersStatePocketKey => SimpleSlicerController.SlicersStatePocketKey(StatePocket);
        /// <summary>
        /// Resolved with GetExisting on every use rather than cached, so the parent pocket must
        /// already exist whenever these keys or helpers are read.
        /// </summary>
        private IStatePocket StatePocket => _statePocketProvider.GetExisting(_parentStatePocketKey);
        /// <summary>
        /// Explicit interface member that exposes the typed CellSetResource through
        /// ICellSetResourceViewState.
        /// </summary>
        CellSetResource ICellSetResourceViewState.Resource => Resource;
    }
}
