using System.Linq;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// The aggregate step's templates through the container's aggregation provider: the default template groups by every
/// column but a measure, summarize-duplicates keeps a non-measure's first value; both group by the key and aggregate the
/// measure as its measure analytics says.
/// </summary>
public class AggregationTemplateTests
{
    [Theory]
    [InlineData(AggregationTemplate.Default, ColumnAggregationType.Group)]
    [InlineData(AggregationTemplate.SummarizeDuplicates, ColumnAggregationType.First)]
    public void A_template_groups_by_the_key_aggregates_the_measure_and_treats_other_columns_its_way(AggregationTemplate template, ColumnAggregationType other)
    {
        var provider = ModellerContainer.Builder().Build().Resolve<IAggregationProvider>();
        var analytics = new Mock<IPipelineAnalytics>();
        analytics.Setup(a => a[It.IsAny<ColumnId>()]).Returns(new ColumnAnalytics());
        analytics.Setup(a => a[new ColumnId("Amount")]).Returns(new ColumnAnalytics { MeasureAnalytics = new MeasureAnalytics { Enabled = true, AggregationType = MeasureAggregationType.Max } });
        var pipeline = Mock.Of<IPipeline>(p => p.Analytics == analytics.Object && p.CubeRelationships == new ICubeRelationship[0] &&
            p.Loader == Mock.Of<IFromDataSourceTableLoader>(l => l.IsKey(new ColumnId("OrderNo"))));

        var types = new[] { "OrderNo", "Amount", "Region" }.Select(id => provider.AggregationForColumn(pipeline, template,
            new Column(new ColumnId(id), new DisplayName(id), new IntegerDataType())).ColumnAggregationType).ToArray();

        Assert.Equal(new[] { ColumnAggregationType.Group, ColumnAggregationType.Max, other }, types);
    }
}
