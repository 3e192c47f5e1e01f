/*
 * Validation rule requiring a dimension-enabled pipeline to have a primary key column that
 * resolves against the pipeline table schema, unless the dimension runs in lite mode.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using System;
    using DomainModel.Pipelines;
    using DomainModel.Pipelines.Results;

    internal class DimensionHasPrimaryKeyValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _schema;
        
        public Enum Code => ValidationCode.PrimaryKeyRequiredForDimension;

        public IValidationContext ValidationContext { get; }
        
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(this.ValidationContext.Pipeline.Name.Display.DefaultCultureValue);
        
        public bool? Validate()
        {
            if (!this.ValidationContext.Pipeline.Analytics.DimensionEnabled)
                return null;

            // A missing PrimaryKeyColumnReference becomes null through the null-conditional, which
            // is treated the same as Resolve returning null.
            var primaryKeyColumn = this.ValidationContext.Pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(this._schema);

            // Lite mode passes whether or not a key was found.
            return this.ValidationContext.Pipeline.Analytics.DimensionAnalytics.LiteMode || primaryKeyColumn != null;
        }

        public DimensionHasPrimaryKeyValidationRule(
            IValidationContext validationContext,
            IPipelineTableSchema schema)
        {
            this._schema = schema;
            this.ValidationContext = validationContext;
        }
    }
}
