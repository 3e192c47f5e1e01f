/*
 * Validation rule that fails a measure-group pipeline with no way to relate to a dimension. A
 * pipeline that is itself a dimension passes. Otherwise it needs explicit cube relationships or at
 * least one smart relationship from SmartRelationshipsProvider, and that provider is queried only
 * when no explicit relationships exist.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using System;
    using System.Linq;
    using Cube;
    using DomainModel.Pipelines;
    using Serilog;
    using Pelvazo.Exceptions;

    internal class MeasureGroupHasRelationshipsValidationRule : IValidationRule
    {
        private readonly SmartRelationshipsProvider _smartRelationshipsProvider;
        
        private readonly ILogger _logger;
        
        public Enum Code => ValidationCode.MeasureGroupHasNoRelationships;

        public IValidationContext ValidationContext { get; }
        
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(this.ValidationContext.Pipeline.Name.Display.DefaultCultureValue);
        
        public bool? Validate()
        {
            var pipeline = this.ValidationContext.Pipeline;

            // A pipeline without a measure group gets null, not a pass or a fail.
            if (!pipeline.Analytics.MeasureGroupEnabled)
                return null;

            return pipeline.Analytics.DimensionEnabled || this.HasRelationshipToDimension(pipeline);
        }

        public MeasureGroupHasRelationshipsValidationRule(
            IValidationContext validationContext,
            SmartRelationshipsProvider smartRelationshipsProvider,
            ILogger logger)
        {
            this._smartRelationshipsProvider = smartRelationshipsProvider;
            this._logger = logger;
            this.ValidationContext = validationContext;
        }

        private bool HasRelationshipToDimension(IPipeline pipeline)
        {
            return pipeline.CubeRelationships.Any() || this.IsReferencedBySmartCubeModel(pipeline);
        }

        private bool IsReferencedBySmartCubeModel(IPipeline pipeline)
        {
            try
            {
                return this._smartRelationshipsProvider.SmartRelationships(pipeline).Any();
            }
            catch (Exception ex)
            {
                // Exceptions for which AlwaysThrow returns true are rethrown unchanged. Any other
                // failure is logged as a warning and treated as having no smart relationships, so
                // the rule fails instead of aborting validation.
                if (ex.AlwaysThrow())
                    throw;

                this._logger.Warning(ex, "Failed to retrieve smart relationships for validation");

                return false;
            }
        }
    }
}
