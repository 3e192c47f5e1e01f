using System;
using System.Linq;
using System.Threading;
using Moq;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Source;
using ObmeDor.UICore;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// 048's text classes find their resources: a modeller enum's captions through the LocalizableEnum helper, and a
/// processing failure's message through the failure reason builder the container gives, and a validation rule's
/// message, filled with its arguments, as 011's ValidationMessageProvider shows it in the job tree.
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

    [Fact]
    public void A_calendar_whose_name_another_calendar_has_is_reported_by_its_name()
    {
        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "1"));
        var container = builder.Build();
        var fiscal = new RegularCalendarHierarchy(Guid.NewGuid(), "Fiscal", TimePeriods.Year);
        var rules = container.Resolve<CalendarRuleSet>().GetRules(new ValidationContext(), fiscal,
            new[] { fiscal, new RegularCalendarHierarchy(Guid.NewGuid(), "FISCAL", TimePeriods.Year) }).ToArray();

        var result = Assert.Single(container.Resolve<IValidator>().Validate(new RuleSet(rules), CancellationToken.None).ToList());

        Assert.Equal("More than one calendar is named 'Fiscal'.", new ValidationMessageProvider().GetMessage(result));
    }
}
