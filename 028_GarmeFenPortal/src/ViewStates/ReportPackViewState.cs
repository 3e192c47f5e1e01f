/*
 * Holds one user's editing state for a report pack: its slicer, query-design state, the current
 * connection, and the pocket keys for filters, slicers and repeat-by. SetCurrentConnection stores
 * the connection and updates the filter and slicer helpers whose pockets are initialized. Only
 * when the pack has no repeat-by sets does it also make that connection the repeat-by connection
 * and pass it to the repeat-by helper. The parent pocket is looked up again on each access, and
 * diagnosis comes from the slicer helper alone.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.QueryDesign;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Resources;
using ReportPackResource = GarmeFen.Resources.ReportPacks.ReportPack;

namespace GarmeFen.Portal.ViewStates
{
    public class ReportPackViewState : ResourceViewState<ReportPackResource>, IViewStateWithSlicer,
        IHasConnectionsViewState, IQueryDesignViewState
    {
        private readonly string _parentStatePocketKey;
        private readonly IStatePocketProvider _statePocketProvider;
        private readonly IPlaceholderHelperProvider _placeholderHelperProvider;

        public ReportPackViewState(ReportPackResource resource, ViewStateKey viewStateKey, string statePocketKey, GarmeFen.Resources.Slicers.Slicer slicer,
            IStatePocketProvider statePocketProvider, IPlaceholderHelperProvider placeholderHelperProvider): base(resource, viewStateKey)
        {
            _parentStatePocketKey = statePocketKey;
            _statePocketProvider = statePocketProvider;
            _placeholderHelperProvider = placeholderHelperProvider;
            Slicer = slicer;
            QueryDesign = new QueryDesignState();
        }

        public GarmeFen.Resources.Slicers.Slicer Slicer { get; }
        public QueryDesignState QueryDesign { get; }

        public void SetCurrentConnection(ICubeConnectionInfo connection)
        {
            // Kept on this view state; this method does not change the resource's own connection.
            CurrentConnection = connection;

            if (_placeholderHelperProvider.StatePocketHasBeenInitialized(FiltersStatePocketKey))
            {
                ((FilterCollectionPlaceholderHelper) _placeholderHelperProvider.ForStatePocket(FiltersStatePocketKey)).SetFilter(Resource.Filters, connection);
            }

            if (_placeholderHelperProvider.StatePocketHasBeenInitialized(SlicersStatePocketKey))
            {
                SlicerQueryPlaceholderHelper().ChangeConnection(connection);
            }

            // Repeat-by follows the current connection only while no repeat-by sets exist; once
            // sets exist, its connection is left as it was.
            if (Resource.RepeatBy.Sets.None())
            {
                Resource.RepeatByConnection = connection;

                // The helper is given Resource.RepeatByConnection, which was just set to the new
                // connection.
                if (_placeholderHelperProvider.StatePocketHasBeenInitialized(RepeatByStatePocketKey))
                {
                    ((Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.ReportPackRepeatByPlaceholderHelper)_placeholderHelperProvider.ForStatePocket(RepeatByStatePocketKey)).Connection = Resource.RepeatByConnection;
                }
            }
        }

        [CanBeNull]
        public QueryPlaceholderDiagnosis QueryPlaceholderDiagnosis()
        {
            // Checks the slicer helper against every connection of the report pack.
            return SlicerQueryPlaceholderHelper().QueryPlaceholderDiagnosis(Connections);
        }

        private SlicerQueryPlaceholderHelper SlicerQueryPlaceholderHelper()
        {
            // Cast without a type check, so the slicers pocket must hold a
            // SlicerQueryPlaceholderHelper.
            return (SlicerQueryPlaceholderHelper)_placeholderHelperProvider.ForStatePocket(SlicersStatePocketKey);
        }

        /// <summary>
        /// Null until SetCurrentConnection is first called.
        /// </summary>
        public ICubeConnectionInfo CurrentConnection { get; private set; }
        public IEnumerable<ICubeConnectionInfo> Connections => Resource.Connections;
        public string FiltersStatePocketKey => StatePocket.GetChildStatePocketKey("Filters");
        public string SlicersStatePocketKey => SimpleSlicerController.SlicersStatePocketKey(StatePocket);
        /// <summary>
        /// Child pocket for the repeat-by helper, derived the same way as the filters key.
        /// </summary>
        public string RepeatByStatePocketKey => StatePocket.GetChildStatePocketKey("RepeatBy");
        /// <summary>
        /// Resolved with GetExisting on every use, so each derived key reads the pocket as it is at
        /// that moment.
        /// </summary>
        private IStatePocket StatePocket => _statePocketProvider.GetExisting(_parentStatePocketKey);
    }
}
