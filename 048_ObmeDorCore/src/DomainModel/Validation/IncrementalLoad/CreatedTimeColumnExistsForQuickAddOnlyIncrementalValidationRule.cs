/*
 * Applies the add-only created-time check to the pipeline's quick incremental load type. That type
 * is derived for the pipeline held by the validation context, and only the code and this choice of
 * load type live here.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class CreatedTimeColumnExistsForQuickAddOnlyIncrementalValidationRule : CreatedTimeColumnExistsForAddOnlyIncrementalValidationRule
    {
        private readonly IDerivedIncrementalLoadTypeConfiguration _derivedIncrementalLoadTypeConfiguration;

        public CreatedTimeColumnExistsForQuickAddOnlyIncrementalValidationRule(IValidationContext validationContext, IPipelineTableSchema schema, IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration) : base(validationContext, schema)
        {
            _derivedIncrementalLoadTypeConfiguration = derivedIncrementalLoadTypeConfiguration;
        }

        public override Enum Code => ValidationCode.PipelineHasNoCreatedTimeColumnForQuickAddOnlyIncremental;

        protected override IncrementalLoadType EffectiveIncrementalLoadType()
        {
            // The derived configuration is fetched anew on every call, not cached in the rule.
            return _derivedIncrementalLoadTypeConfiguration.Get(ValidationContext.Pipeline).QuickIncrementalType;
        }
    }
}
