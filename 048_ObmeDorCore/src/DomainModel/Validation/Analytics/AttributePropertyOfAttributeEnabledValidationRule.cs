/*
 * Reports an error when the attribute column is a property of an attribute whose own attribute
 * analytics are not enabled. Validate returns null for a Tabular model, for disabled dimension or
 * attribute analytics, when there is no PropertyOf, and when PropertyOf does not resolve to an
 * IColumn in the injected schema. Otherwise the result is taken from the target's own Enabled
 * flag.
 */
namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    using DomainModel.Pipelines;
    using DomainModel.Pipelines.Results;
    using Relational;
    using System;
    using Pelvazo.Collections;
    using Pelvazo.Utilities;

    internal class AttributePropertyOfAttributeEnabledValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _pipelineTableSchema;

        public AttributePropertyOfAttributeEnabledValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            this._pipelineTableSchema = schema;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributePropertyOfAttributeNotEnabled;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Validation.Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)this.ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            var pipelineAnalytics = this.ValidationContext.Pipeline.Analytics;
            var attributeAnalytics = this.ValidationContext.ColumnWithAnalytics.AttributeAnalytics;
            if (this.ValidationContext.Model?.SemanticLayerType == GarmeFen.Core.Resources.DataSources.SemanticLayerType.Tabular)
            {
                return (bool?)null;
            }
            if (!pipelineAnalytics.DimensionEnabled || !attributeAnalytics.Enabled || attributeAnalytics.PropertyOf is null)
            {
                return (bool?)null;
            }

            // A null resolution also fails the IColumn type pattern, so an unresolved target gives
            // null here as well.
            if (attributeAnalytics.PropertyOf.Resolve(this._pipelineTableSchema) is not IColumn)
            {
                return (bool?)null;
            }

            // The target is looked up by PropertyOf.ColumnId in the pipeline's column analytics,
            // and Safe applies the Enabled projection to that lookup result.
            return pipelineAnalytics.ColumnAnalytics.Get(attributeAnalytics.PropertyOf.ColumnId).Safe(a => a.AttributeAnalytics.Enabled);
        }
    }
}
