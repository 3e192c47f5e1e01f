/*
 * Adds one rule to the shared query drop handling: a tab dragged from a drillthrough designer may
 * land on slicers only if it comes from that designer's filter set list. Drops then pass to the
 * base factory, and queries are built with a SlicerQueryBuilder over a SlicerQuery.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;
using GarmeFen.Resources.Query.QueryBuilders;
using GarmeFen.Portal.Controls;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal class SlicerDropHandlerFactory : QueryDropHandlerFactory
    {
        public SlicerDropHandlerFactory(PlaceholderHelper placeholderHelper)
            : base(placeholderHelper)
        {
        }

        public override IDropHandler CreateDropHandler(TabDropInfo dropInfo, TypedQueryPlaceholder placeholder)
        {
	        if (dropInfo.Source == TabDropSource.Tab)
            {
                var sourcePlaceholderHelper = PlaceholderHelper.FromStatePocketKey(dropInfo.SourcePlaceholderStatePocketKey);
				if (sourcePlaceholderHelper is DrillThroughAnalysisQueryPlaceholderHelper)
				{
					// The source placeholder is looked up in the source helper, not this one. A
					// missing id is passed as its default value, and any placeholder that is not a
					// filter set list makes the drag throw.
					var sourcePlaceholder = sourcePlaceholderHelper.FindPlaceholderById(dropInfo.SourcePlaceholderId.GetValueOrDefault()) as SetListQueryPlaceholder;
					if (sourcePlaceholder == null || !sourcePlaceholder.Filter)
					{
						throw new LocalizedException("User tried to drag tabs to Slicers from a Drillthrough field other than Filters",
							DrillThroughCellSetText.Error_TabsCannotMoveBetweenDrillThroughPlaceholders,
							DrillThroughCellSetText.Error_TabsCannotMoveBetweenDrillThroughPlaceholders);
					}
				}
			}

            return base.CreateDropHandler(dropInfo, placeholder);
        }

        protected override QueryBuilder GetQueryBuilder(MdxQuery query)
        {
            return new SlicerQueryBuilder((SlicerQuery) query, Connection);
        }
    }
}
