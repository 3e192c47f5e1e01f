/*
 * Chooses drop handlers for a drillthrough query designer and enforces which tabs may cross
 * placeholders. Rows/columns set lists always get a DrillThroughColumnsDropHandler, ahead of any
 * check. A tab dragged from a different placeholder is accepted only when it comes from a slicer
 * helper and lands on a filter set list; every other cross-placeholder tab drag throws. All
 * remaining drops go to the shared query factory, whose handlers build queries with
 * DrillthroughAnalysisQueryBuilder.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal class DrillThroughDropHandlerFactory : QueryDropHandlerFactory
    {
        #region Constructor

        public DrillThroughDropHandlerFactory(PlaceholderHelper placeholderHelper)
            : base(placeholderHelper)
        {
        }

        #endregion

        #region Public Overrides

        public override IDropHandler CreateDropHandler(TabDropInfo dropInfo, TypedQueryPlaceholder placeholder)
        {
            var setListPlaceholder = placeholder as SetListQueryPlaceholder;

            if (setListPlaceholder != null && setListPlaceholder.RowsColumns)
            {
                return GetDrillThroughColumnsDropHandler(dropInfo);
            }

            // Tab drops within one placeholder, and drops from other sources, skip these checks.
            if (dropInfo.Source == TabDropSource.Tab && dropInfo.SourcePlaceholderId != dropInfo.TargetPlaceholderId)
            {
                // The source helper is found from its state pocket key, while the target
                // placeholder is looked up in this factory's own helper.
                var sourcePlaceholderHelper = PlaceholderHelper.FromStatePocketKey(dropInfo.SourcePlaceholderStatePocketKey);

                if (sourcePlaceholderHelper is SlicerQueryPlaceholderHelper)
                {
                    var targetPlaceholder =
                        PlaceholderHelper.FindPlaceholderById(dropInfo.TargetPlaceholderId) as SetListQueryPlaceholder;

                    // A target that is not a set list is treated the same as one that is not a
                    // filter.
                    if (targetPlaceholder == null || !targetPlaceholder.Filter)
                    {
                        throw new LocalizedException("User tried to drag Slicers to a Drillthrough field other than Filters",
                            DrillThroughCellSetText.Error_SlicersCanOnlyBeMovedToFilters,
                            DrillThroughCellSetText.Error_SlicersCanOnlyBeMovedToFilters);
                    }
                }
                else
                {
                    throw new LocalizedException("User tried to drag Drillthrough query parts between fields",
                        DrillThroughCellSetText.Error_TabsCannotMoveBetweenDrillThroughPlaceholders,
                        DrillThroughCellSetText.Error_TabsCannotMoveBetweenDrillThroughPlaceholders);
                }
            }

            return base.CreateDropHandler(dropInfo, placeholder);
        }

        #endregion

        #region Private Methods

        private DrillThroughColumnsDropHandler GetDrillThroughColumnsDropHandler(TabDropInfo dropInfo)
        {
            return new DrillThroughColumnsDropHandler(GetQueryDropContext(dropInfo));
        }

        protected override QueryBuilder GetQueryBuilder(MdxQuery query)
        {
            // The query must be a DrillThroughAnalysisQuery, or the cast throws.
            return new DrillthroughAnalysisQueryBuilder((DrillThroughAnalysisQuery) query,
                Connection);
        }

        #endregion
    }

}
