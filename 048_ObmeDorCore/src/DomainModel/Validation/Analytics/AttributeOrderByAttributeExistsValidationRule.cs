/*
 * Checks that an enabled attribute's order-by reference still resolves against the pipeline table
 * schema. It shares its guard with the enabled rule, so the two rules agree on when either
 * applies.
 */
using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    /// <summary>
    /// Fails when the OrderByAttribute reference of an enabled attribute no longer resolves in the
    /// pipeline schema (written from CubeColumnAnalyticsRuleSet and the PropertyOf sibling rule).
    /// </summary>
    internal class AttributeOrderByAttributeExistsValidationRule : IValidationRule
    {
        private readonly IPipeline _pipeline;
        private readonly IColumnWithAnalytics _column;
        private readonly IPipelineTableSchema _schema;

        public AttributeOrderByAttributeExistsValidationRule(IValidationContext validationContext, IPipeline pipeline,
            IColumnWithAnalytics column, IPipelineTableSchema schema)
        {
            _pipeline = pipeline;
            _column = column;
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributeOrderByAttributeMissing;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        /// <summary>
        /// There are three message arguments in this order: the column display name, the order-by
        /// attribute name, and the pipeline's display name in the default culture. OrderByAttribute
        /// is dereferenced without a check, so it is only meaningful after Validate has passed its
        /// null guard.
        /// </summary>
        public IStringFormatArguments MessageArguments => StringFormatArguments.Empty
            .Add((string)_column.Name.Display)
            .Add((string)_column.AttributeAnalytics.OrderByAttribute.Name)
            .Add(_pipeline.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            var attributeAnalytics = _column.AttributeAnalytics;
            // Null means not applicable: the dimension is off, the attribute is off, or there is
            // no order-by attribute.
            if (!_pipeline.Analytics.DimensionEnabled || !attributeAnalytics.Enabled || attributeAnalytics.OrderByAttribute is null)
                return null;

            // The rule passes exactly when Resolve finds the referenced column in the schema.
            return attributeAnalytics.OrderByAttribute.Resolve(_schema) is not null;
        }
    }
}
