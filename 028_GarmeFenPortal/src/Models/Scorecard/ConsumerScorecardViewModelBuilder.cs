/*
 * Turns a scorecard view model into the consumer scorecard model by copying each item and,
 * recursively, its children. It also decides whether slicers show inline. The mapping uses Select,
 * so copies are made lazily each time the result is enumerated, not when Build returns.
 * ShowSlicersInline needs both the scorecard's flag and at least one client parameter editor for
 * its top-level query parts.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Query;

namespace GarmeFen.Portal.Models.Scorecard
{
    public class ConsumerScorecardViewModelBuilder : IConsumerScorecardViewModelBuilder
    {
        public ConsumerScorecardViewModelBuilder(CompositeKpi scorecard)
        {
            this.scorecard = scorecard;
        }

        public ConsumerScorecardViewModel Build(ScorecardViewModel viewModel)
        {
            return new ConsumerScorecardViewModel
            {
                ScorecardItems = viewModel.ScorecardItems.Select(BuildItem),
                ShowSlicersInline = scorecard.ShowSlicersInline && HasQueryParameters
            };
        }

        /// <summary>
        /// True when the client parameter factory produces any editor for the scorecard's top-level
        /// query parts.
        /// </summary>
        private bool HasQueryParameters
        {
            get
            {
                // 030's RenderableQueryParameterFinder is another version's (field kinds this version lacks):
                // a parameter renders here when the client parameter factory makes an editor for it.
                return new ClientParameterFactory()
                    .Create(scorecard.TopLevelQueryParts())
                    .Any();
            }
        }

        private static ConsumerScorecardItemViewModel BuildItem(ScorecardItemViewModel viewModel)
        {
            return new ConsumerScorecardItemViewModel
            {
                Id = viewModel.Id,
                Name = viewModel.Name,
                Actual = viewModel.Actual,
                Variance = viewModel.Variance,
                Previous = viewModel.Previous,
                Trend = viewModel.Trend,
                TrendValue = viewModel.TrendValue,
                LessIsBetter = viewModel.LessIsBetter,
                StatusColor = viewModel.StatusColor,
                Links = viewModel.Links,
                History = viewModel.History,
                HasDrillAcrossLink = viewModel.HasDrillAcrossLink,
                Children = BuildChildren(viewModel.Children)
            };
        }

        private static IEnumerable<ConsumerScorecardItemViewModel> BuildChildren(IEnumerable<ScorecardItemViewModel> children)
        {
            // Null children stay null rather than becoming an empty sequence. Non-null children
            // are mapped through BuildItem, which recurses one level per nesting.
            return children == null ? null : children.Select(BuildItem);
        }

        readonly CompositeKpi scorecard;
    }
}
