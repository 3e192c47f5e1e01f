/*
 * Decides whether an enabled attribute in a dimension-enabled pipeline is ordered by a column
 * whose own attribute analytics are switched on. The constructor only stores its inputs, and all
 * the work happens when Validate is called. Validate returns null, meaning not applicable, until
 * three things hold: the pipeline's dimension is on, this attribute is on, and its order-by
 * reference resolves in the schema. Only then does it give a pass or fail result.
 */
using System;
using Pelvazo.Collections;
using Pelvazo.Utilities;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    /// <summary>
    /// Fails when an attribute is ordered by an attribute that is not enabled. A missing order-by
    /// column is left to <see cref="AttributeOrderByAttributeExistsValidationRule"/>.
    /// </summary>
    internal class AttributeOrderByAttributeEnabledValidationRule : IValidationRule
    {
        private readonly IPipeline _pipeline;
        private readonly IColumnWithAnalytics _column;
        private readonly IPipelineTableSchema _schema;

        public AttributeOrderByAttributeEnabledValidationRule(IValidationContext validationContext, IPipeline pipeline,
            IColumnWithAnalytics column, IPipelineTableSchema schema)
        {
            _pipeline = pipeline;
            _column = column;
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributeOrderByAttributeNotEnabled;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        /// <summary>
        /// The message lists the column's display name, then the order-by attribute's name. It
        /// reads OrderByAttribute without a null check, so it only makes sense once Validate has
        /// got past the null case.
        /// </summary>
        public IStringFormatArguments MessageArguments => StringFormatArguments.Empty
            .Add((string)_column.Name.Display)
            .Add((string)_column.AttributeAnalytics.OrderByAttribute.Name);

        public bool? Validate()
        {
            var pipelineAnalytics = _pipeline.Analytics;
            var attributeAnalytics = _column.AttributeAnalytics;
            // Any one of these short-circuits the rule to null: an off dimension, an off
            // attribute, or no order-by attribute at all.
            if (!pipelineAnalytics.DimensionEnabled || !attributeAnalytics.Enabled || attributeAnalytics.OrderByAttribute is null)
                return null;

            // An unresolvable reference returns null here rather than false. A dangling order-by
            // therefore gives one error, from the exists rule, instead of two.
            if (attributeAnalytics.OrderByAttribute.Resolve(_schema) is null)
                return null;

            // The outcome is the Enabled flag of the order-by column's attribute analytics, looked
            // up by its ColumnId through Get and Safe.
            return pipelineAnalytics.ColumnAnalytics.Get(attributeAnalytics.OrderByAttribute.ColumnId).Safe(a => a.AttributeAnalytics.Enabled);
        }
    }
}
