/*
 * Checks that the AttributePropertyOfAttributeLessGranular rule returns null, neither passing nor
 * failing, when the target column Region has no entry in the pipeline's column analytics. The
 * analytics object is a real PipelineAnalytics with DimensionEnabled set and no column entries.
 * Both columns still have profiling data. The test also checks that validating added no entry for
 * the target.
 */
using System.Collections.Immutable;
using System.Linq;
using GarmeFen.Core.Localization;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Analytics;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using Xunit;

namespace ObmeDor.Core.Tests;

public class AttributePropertyOfAttributeGranularityDataValidationRuleTests
{
    [Fact]
    public void A_property_of_a_target_without_analytics_is_left_undecided()
    {
        var columnId = new ColumnId("RegionName");
        var targetId = new ColumnId("Region");
        var schema = Mock.Of<IPipelineTableSchema>();
        // A real PipelineAnalytics, rather than a Moq object, lets the last assertion observe
        // whether the rule wrote anything into ColumnAnalytics.
        var analytics = new PipelineAnalytics(new PipelineName(new LocalizableString("Customer"), new DatabaseName("Customer"), false)) { DimensionEnabled = true };
        var pipeline = Mock.Of<IPipeline>(p => p.Analytics == analytics);
        var propertyOf = Mock.Of<ILocalColumnReference>(r => r.ColumnId == targetId && r.Resolve(schema) == Mock.Of<IColumn>());
        var column = Mock.Of<IColumnWithAnalytics>(c => c.Id == columnId && c.AttributeAnalytics == Mock.Of<IAttributeAnalytics>(a =>
            a.Enabled && a.PropertyOf == propertyOf && a.AdditionalKeyColumns == new ILocalColumnReference[0]));
        // The two profiles differ only in their second argument: 12 for the column and 10 for the
        // target.
        var dataInfo = Mock.Of<ICachedDataInfoProvider>(d =>
            d.GetDataInfo(columnId) == new ColumnDataInfo(100, 12, 0, 0, 0, false, ImmutableDictionary<object, long>.Empty) &&
            d.GetDataInfo(targetId) == new ColumnDataInfo(100, 10, 0, 0, 0, false, ImmutableDictionary<object, long>.Empty));
        var ruleSet = new CubeColumnAnalyticsRuleSet(null, null, null, null, null, null);

        // The cached data info provider goes in the seventh argument. The other arguments around
        // it are null.
        var rule = ruleSet.GetRules(new ValidationContext { Pipeline = pipeline }, schema, column, new IColumnWithAnalytics[0],
                null, null, dataInfo, null, null)
            .First(r => r.Code.Equals(ValidationCode.AttributePropertyOfAttributeLessGranular));

        // Null is the undecided outcome, unlike the false that a failing rule returns.
        Assert.Null(rule.Validate());
        // Looking up the missing target did not create an analytics entry for it.
        Assert.Empty(analytics.ColumnAnalytics);
    }
}
