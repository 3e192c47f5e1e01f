/*
 * Base for rules that require a warehouse created-time column when the effective incremental load
 * type is add-only. Subclasses decide which load type counts by overriding
 * EffectiveIncrementalLoadType, and they supply their own Code.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal abstract class CreatedTimeColumnExistsForAddOnlyIncrementalValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _schema;

        public abstract Enum Code { get; }

        protected abstract IncrementalLoadType EffectiveIncrementalLoadType();

        protected CreatedTimeColumnExistsForAddOnlyIncrementalValidationRule(
            IValidationContext validationContext,
            IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // Any load type other than Add passes outright. For Add, at least one schema column
            // must be marked as the warehouse created-time column, so an empty schema fails.
            return EffectiveIncrementalLoadType() != IncrementalLoadType.Add
                ? true
                : _schema.Columns.Any(c => c.IsWarehouseCreatedTimeColumn());
        }
    }
}
