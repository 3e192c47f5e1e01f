using System.Linq;
using System.Runtime.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Moq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Xunit;
using PelvazoMember = Pelvazo.CubeModel.PelvazoMember;
using PelvazoTuple = Pelvazo.CubeModel.PelvazoTuple;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ChartSettingsSummaryTests : System.IDisposable
    {
        private readonly IResourceTypeInfoManager _typeInfos = ResourceTypeInfoManager.Instance;

        // A theme is a resource: its constructor looks up its type info (as ThemeTests sets it up).
        public ChartSettingsSummaryTests() =>
            ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m =>
                m.GetType(It.IsAny<string>()) == typeof(Theme) && m.GetTypeInfo(typeof(Theme)) == new ThemeTypeInfo());

        public void Dispose() => ResourceTypeInfoManager.Instance = _typeInfos;

        [Fact]
        public void WaterfallChartSummaryListsItsTotalsOptionAndEachSeriesUnderItsMemberName()
        {
            // A chart resource (an analysis) whose series member is renamed; the summary reads only
            // the resource's theme and renames, so the analysis needs no query or cube.
            var member = new PelvazoMember("[Date].[Year].&[2020]", "[Date].[Year]");
            var analysis = (Analysis)FormatterServices.GetUninitializedObject(typeof(Analysis));
            analysis.ResourceThemeResource = new ResourceReference<Theme>(new Theme(), ResourceReferenceType.Null);
            analysis.MemberRenames = new BiSerializableDictionary<IPelvazoMember, LocalizableString>();
            analysis.MemberRenames[member] = new LocalizableString("Year 2020");

            var seriesKey = new PelvazoTuple(member);
            var appearance = new ChartAppearanceSettings { ChartType = ChartType.ColumnWaterfall, TreatAggregatesAsTotals = true };
            appearance.Series.Series[seriesKey] = new SeriesAppearance { Color = "#FF0000" };

            var summary = new ChartSettingsSummaryBuilder(Mock.Of<INumberFormatSummaryBuilder>()).Build(appearance, analysis).ToList();

            // The waterfall's "treat aggregates as totals" setting is in the data group.
            var data = summary.OfType<CategoryNode>().Single(c => c.Caption == Controls.UserControls.UserControlText.Group_Data);
            var totals = data.Children.OfType<PropertyNode>().Single(p => p.Caption == ChartText.Label_TreatAggregatesAsTotals);
            Assert.True(((BooleanNode)totals.Children.Single()).Value);

            // The series' own colour is listed in a section keyed by its tuple and captioned by the
            // member's rename.
            var appearanceGroup = summary.OfType<CategoryNode>().Single(c => c.Caption == ChartText.Label_ChartAppearanceTab);
            var seriesGroup = appearanceGroup.Children.OfType<BasicCollapsibleNode>().Single(c => c.Caption == ChartText.Label_Series);
            var series = Assert.IsType<KeyedCollapsibleNode>(seriesGroup.Children.Single());
            Assert.Same(seriesKey, series.Key);
            Assert.Equal("Year 2020", series.Caption);
            var color = series.Children.OfType<PropertyNode>().Single();
            Assert.Equal("#FF0000", ((ValueNode)color.Children.Single()).Value);
        }
    }
}
