/*
 * Builds the rules of CubeColumnAnalyticsRuleSet for one column and checks that the
 * AttributePropertyOfAttributeDisplayTypeInvalid rule fails. The column is an enabled attribute
 * declared as a property of Region. Region's attribute analytics are enabled with display type
 * MemberProperty. The rule set's dependencies and most GetRules arguments are null, and the
 * ValidationContext carries only the pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Analytics;
using ObmeDor.Core.Relational;
using Xunit;

namespace ObmeDor.Core.Tests;

public class AttributePropertyOfAttributeDisplayTypeValidationRuleTests
{
    [Fact]
    public void A_property_of_a_member_property_attribute_fails_in_a_context_without_a_model()
    {
        var targetId = new ColumnId("Region");
        var schema = Mock.Of<IPipelineTableSchema>();
        var target = Mock.Of<IColumnAnalytics>(c => c.AttributeAnalytics == Mock.Of<IAttributeAnalytics>(a =>
            a.Enabled && a.AttributeDisplayType == AttributeDisplayType.MemberProperty));
        // Keyed by the same ColumnId that propertyOf reports, so the rule can reach the target's
        // analytics through the pipeline.
        var columnAnalytics = new Dictionary<ColumnId, IColumnAnalytics> { [targetId] = target };
        var pipeline = Mock.Of<IPipeline>(p => p.Analytics == Mock.Of<IPipelineAnalytics>(a =>
            a.DimensionEnabled && a.ColumnAnalytics == columnAnalytics));
        // Resolve returns a column, so the reference is one the schema can resolve.
        var propertyOf = Mock.Of<ILocalColumnReference>(r => r.ColumnId == targetId && r.Resolve(schema) == Mock.Of<IColumn>());
        var column = Mock.Of<IColumnWithAnalytics>(c => c.AttributeAnalytics == Mock.Of<IAttributeAnalytics>(a =>
            a.Enabled && a.PropertyOf == propertyOf));
        var ruleSet = new CubeColumnAnalyticsRuleSet(null, null, null, null, null, null);

        // First throws InvalidOperationException if GetRules produced no rule with this code.
        var rule = ruleSet.GetRules(new ValidationContext { Pipeline = pipeline }, schema, column, new IColumnWithAnalytics[0],
                null, null, null, null, null)
            .First(r => r.Code.Equals(ValidationCode.AttributePropertyOfAttributeDisplayTypeInvalid));

        Assert.False(rule.Validate());
    }
}
