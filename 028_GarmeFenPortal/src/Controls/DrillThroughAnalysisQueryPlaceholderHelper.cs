/*
 * Specializes the cell-set placeholder helper for drill-through queries, adding a columns
 * placeholder that defaults to custom formulas and a measure-group placeholder that reads and
 * writes the query's MeasureGroup. When a drop changes anything and the target or source is a
 * query-part placeholder, the query's columns are rebuilt from the connection and cube details,
 * and the axis-0 placeholder is queued for repopulation before the base class builds the response.
 * The casts assume Query is a DrillThroughAnalysisQuery.
 */
using GarmeFen.Portal.Controls.QueryPlaceholders;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Presentation;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;

namespace GarmeFen.Portal.Controls
{
    public class DrillThroughAnalysisQueryPlaceholderHelper : CellSetQueryPlaceholderHelper
    {
        private readonly CubeQueryDetails _cubeQueryDetails;

        /// <summary>
        /// Query, connection and placeholder sizes come from the drill-through resource, and the
        /// cube details kept here are what UpdateColumns later reads.
        /// </summary>
        public DrillThroughAnalysisQueryPlaceholderHelper(DrillThroughCellSet resource, IStatePocket statePocket, TemplateInstanceStackController tiesController)
            : base(resource.Query, statePocket, resource.Connection, tiesController, resource.PlaceholderSizes)
        {
            MeasureGroupsProvider = new CellSetActiveMeasureGroupsProvider(resource);
            _cubeQueryDetails = new CubeQueryDetails(resource);
        }

        /// <summary>
        /// This constructor leaves the measure-group provider and cube details unset.
        /// </summary>
        public DrillThroughAnalysisQueryPlaceholderHelper(IStatePocket statePocket) : base(statePocket)
        {
        }

        public SetListQueryPlaceholder AddColumnsQueryPlaceholder(QueryPlaceholder queryPlaceholder)
        {
            // The columns placeholder defaults to the custom formula template and allows only
            // custom-formula inline templates.
            queryPlaceholder.DefaultTemplate = SystemResources.CustomFormula;
            var columnsPlaceholder = AddSetListQueryPlaceholder(queryPlaceholder, GetColumnsDataSource, ColumnsAddSet,
                ColumnsAddSets, InlineTemplateType.CustomFormulaOnly);
            columnsPlaceholder.RowsColumns = true;
            columnsPlaceholder.AutoCompress = true;
            return columnsPlaceholder;
        }

        public QueryPartQueryPlaceholder AddMeasureGroupQueryPlaceholder(QueryPlaceholder queryPlaceholder)
        {
            return AddQueryPartQueryPlaceholder(queryPlaceholder, FieldType.MeasureGroup, GetQueryPart, AssignQueryPart);
        }

        /// <summary>
        /// A new factory bound to this helper is created on each access.
        /// </summary>
        protected override DropHandlerFactory DropHandlerFactory => new DrillThroughDropHandlerFactory(this);

        protected override ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            if (modificationResult != null)
            {
                // Columns are only rebuilt when the drop actually added tabs, removed something or
                // asked for repopulation.
                if (modificationResult.NewTabs.Any() || modificationResult.RemovedTemplateInstance || modificationResult.RemoveSourceTabs || modificationResult.RepopulatePlaceholders.Any())
                {
                    // A drop with no source placeholder is checked against Guid.Empty.
                    if (FindPlaceholderById(actionInfo.TargetPlaceholderId) is QueryPartQueryPlaceholder ||
                        FindPlaceholderById(actionInfo.SourcePlaceholderId ?? Guid.Empty) is QueryPartQueryPlaceholder)
                    {
                        ((DrillThroughAnalysisQuery)Query).UpdateColumns(Connection, _cubeQueryDetails);
                        // The columns axis must be redrawn because UpdateColumns has just changed
                        // it.
                        modificationResult.RepopulatePlaceholders.Add(CellSetView.Axis0PlaceholderGuid);
                    }
                }
            }

            return base.BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }

        private static MeasureGroup GetQueryPart(PlaceholderHelper helper, MdxQuery query)
        {
            // Static accessor handed to the placeholder; it casts the generic helper back to this
            // type to reach the query.
            return ((DrillThroughAnalysisQuery)((DrillThroughAnalysisQueryPlaceholderHelper)helper).Query).MeasureGroup;
        }

        /// <summary>
        /// Any part that is not a MeasureGroup is assigned as null because of the "as" cast.
        /// </summary>
        private static void AssignQueryPart(PlaceholderHelper helper, IQueryPart queryPart)
        {
            ((DrillThroughAnalysisQuery)((DrillThroughAnalysisQueryPlaceholderHelper)helper).Query).MeasureGroup = queryPart as MeasureGroup;
        }

        public override TypedQueryPlaceholder FindPlaceholderContainingQueryPart(Guid queryPartId)
        {
            // Returns the first query-part placeholder whose current part has the given guid, and
            // otherwise defers to the base search.
            var measureGroupPlaceHolder = QueryPlaceholders.OfType<QueryPartQueryPlaceholder>().FirstOrDefault(ph =>
                        ph.GetQueryPart(this, Query).IfIs<IQueryPart>(qp => qp.Guid == queryPartId));
            return measureGroupPlaceHolder ?? base.FindPlaceholderContainingQueryPart(queryPartId);
        }
    }
}
