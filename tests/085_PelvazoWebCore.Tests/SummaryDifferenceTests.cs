using System.Linq;
using Autofac;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class SummaryDifferenceTests
    {
        /// <summary>
        /// Two summaries differing in one value: the differ's tree keeps the unchanged category, marked as having
        /// differences, with the value shown as a change from the old caption to the new one.
        /// </summary>
        [Fact]
        public void A_changed_value_shows_as_a_difference_under_its_unchanged_category()
        {
            var summary = Differ().DifferenceSummary(
                new ISummaryNode[] { new CategoryNode("Settings", new ValueNode("Monthly") { Key = "Schedule" }) },
                new ISummaryNode[] { new CategoryNode("Settings", new ValueNode("Weekly") { Key = "Schedule" }) }).ToList();

            var marker = Assert.IsType<HasDifferencesMarkerNode>(Assert.Single(summary));
            Assert.True(marker.HasDifferences);
            var category = Assert.IsType<CategoryNode>(marker.Node);
            var diff = Assert.IsType<ValueDiffNode>(Assert.Single(category.Children));
            Assert.Equal("Monthly", diff.From);
            Assert.Equal("Weekly", diff.To);
        }

        /// <summary>
        /// Plain values (no Key) pair by their Value: of two tags one is dropped, so that one shows as removed and the
        /// one kept stays unchanged, rather than the first tag showing as changed into the second.
        /// </summary>
        [Fact]
        public void A_dropped_plain_value_shows_as_removed_and_the_kept_one_as_unchanged()
        {
            var summary = Differ().DifferenceSummary(
                new ISummaryNode[] { new CategoryNode("Tags", new ValueNode("Sales"), new ValueNode("Finance")) },
                new ISummaryNode[] { new CategoryNode("Tags", new ValueNode("Finance")) }).ToList();

            var category = Assert.IsType<CategoryNode>(Assert.IsType<HasDifferencesMarkerNode>(Assert.Single(summary)).Node);
            var children = category.Children.ToList();
            var removed = Assert.IsType<DisplayGroupedDifferencesNode>(children[0]);
            Assert.Equal("Sales", Assert.IsType<ValueNode>(removed.From).Value);
            Assert.IsType<EmptyNode>(removed.To);
            var kept = Assert.IsType<HasDifferencesMarkerNode>(children[1]);
            Assert.False(kept.HasDifferences);
            Assert.Equal("Finance", Assert.IsType<ValueNode>(kept.Node).Value);
        }

        /// <summary>
        /// A list whose children compare as a group shows as one grouped change, before and after, when a value below
        /// one of its unchanged rows changes.
        /// </summary>
        [Fact]
        public void A_change_below_an_unchanged_row_of_a_grouped_list_shows_the_whole_list_before_and_after()
        {
            var summary = Differ().DifferenceSummary(
                new ISummaryNode[] { new ListNode(new[] { new PropertyRowNode("Region", new ValueNode("North") { Key = "Region" }) }, true, CompareChildren.AsGroup) },
                new ISummaryNode[] { new ListNode(new[] { new PropertyRowNode("Region", new ValueNode("South") { Key = "Region" }) }, true, CompareChildren.AsGroup) }).ToList();

            var grouped = Assert.IsType<DisplayGroupedDifferencesNode>(Assert.Single(summary));
            Assert.IsType<ListNode>(grouped.From);
            Assert.IsType<ListNode>(grouped.To);
        }

        private static ISummaryDiffer Differ()
        {
            var autofac = new ContainerBuilder();
            autofac.RegisterType<ValueNodeComparer>().As<ISummaryNodeComparer<ValueNode>>();
            autofac.RegisterType<CategoryNodeComparer>().As<ISummaryNodeComparer<CategoryNode>>();
            autofac.RegisterType<ListNodeComparer>().As<ISummaryNodeComparer<ListNode>>();
            autofac.RegisterType<PropertyRowNodeComparer>().As<ISummaryNodeComparer<PropertyRowNode>>();
            autofac.RegisterType<SummaryNodeComparer>().As<ISummaryNodeComparer>().SingleInstance();
            autofac.RegisterType<SummaryTreeSplitter>().AsSelf().SingleInstance();
            autofac.RegisterType<SummaryTreeComparer>().As<ISummaryTreeComparer>().SingleInstance();
            autofac.RegisterType<SummaryChangeComparer>().As<ISummaryChangeComparer>().SingleInstance();
            autofac.RegisterType<ComparisonToSummaryTranslator>().As<IComparisonToSummaryTranslator>().SingleInstance();
            autofac.RegisterType<SummaryDiffer>().As<ISummaryDiffer>().SingleInstance();
            return new AutofacContainerBuilder(autofac).Build().Resolve<ISummaryDiffer>();
        }
    }
}
