/*
 * Reports an error when the attribute column names a PropertyOf target that cannot be resolved
 * against the injected pipeline table schema. After the usual null guards (Tabular model,
 * dimension or attribute analytics off, no PropertyOf), it passes whenever Resolve returns
 * anything non-null, without checking the result's type.
 */
namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    using DomainModel.Pipelines;
    using DomainModel.Pipelines.Results;
    using System;

    internal class AttributePropertyOfAttributeExistsValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _pipelineTableSchema;

        public AttributePropertyOfAttributeExistsValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            this._pipelineTableSchema = schema;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributePropertyOfAttributeMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Validation.Severity.Error;

        /// <summary>
        /// Reads PropertyOf.Name with no null check, so it relies on Validate having returned
        /// false, which happens only when PropertyOf is set. The arguments are the column name, the
        /// target name and the pipeline name in the default culture.
        /// </summary>
        public IStringFormatArguments MessageArguments => StringFormatArguments.Empty
            .Add((string)this.ValidationContext.ColumnWithAnalytics.Name.Display)
            .Add((string)this.ValidationContext.ColumnWithAnalytics.AttributeAnalytics.PropertyOf.Name)
            .Add(this.ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            var attributeAnalytics = this.ValidationContext.ColumnWithAnalytics.AttributeAnalytics;
            if (this.ValidationContext.Model?.SemanticLayerType == GarmeFen.Core.Resources.DataSources.SemanticLayerType.Tabular)
            {
                return (bool?)null;
            }
            if (!this.ValidationContext.Pipeline.Analytics.DimensionEnabled || !attributeAnalytics.Enabled || attributeAnalytics.PropertyOf is null)
            {
                return (bool?)null;
            }

            return attributeAnalytics.PropertyOf.Resolve(this._pipelineTableSchema) is not null;
        }
    }
}
