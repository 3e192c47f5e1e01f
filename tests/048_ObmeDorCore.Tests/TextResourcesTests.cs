using System.Linq;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Source;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// 048's text classes find their resources: a modeller enum's captions through the LocalizableEnum helper, and a
/// processing failure's message through the failure reason builder the container gives.
/// </summary>
public class TextResourcesTests
{
    [Fact]
    public void The_measure_aggregation_types_read_as_words()
    {
        Assert.Equal(new[] { "Sum", "Min", "Max", "Average", "Distinct Count", "Last Non Empty", "Last Child" },
            typeof(MeasureAggregationType).GetLocalized().Select(p => p.Value));
    }

    [Fact]
    public void A_gateway_out_of_memory_failure_reads_as_text_with_the_gateway_name()
    {
        var reasons = ModellerContainer.Builder().Build().Resolve<ITaskFailureReasonBuilder>();

        var reason = reasons.Build(new DataGatewayOutOfMemoryFailureContext("Gateway A", DataGatewayId.New()))!;

        Assert.Equal("Gateway", reason.Category);
        Assert.Equal("Data gateway 'Gateway A' ran out of memory.", reason.GetMessage(CultureSet.Invariant));
    }
}
