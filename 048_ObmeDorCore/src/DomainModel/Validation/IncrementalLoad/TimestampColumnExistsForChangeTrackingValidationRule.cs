/*
 * Checks that a pipeline materialized in track-changes mode has a warehouse modified-time column
 * in the given schema, and reports an error when it has none. Other materialization modes give no
 * verdict (null).
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class TimestampColumnExistsForChangeTrackingValidationRule
          : IValidationRule
    {
        private readonly IPipelineTableSchema _schema;

        public TimestampColumnExistsForChangeTrackingValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public System.Enum Code
        {
            get { return DomainModel.Validation.ValidationCode.PipelineHasNoTimestampColumnForChangeTracking; }
        }

        public IValidationContext ValidationContext { get; }

        public Severity Severity
        {
            get { return Severity.Error; }
        }

        public IStringFormatArguments MessageArguments
        {
            // The message takes no arguments, because no particular column is being reported.
            get { return new StringFormatArguments(); }
        }

        public bool? Validate()
        {
            //do nothing when the materialization mode is not to track changes
            if (ValidationContext.Pipeline.MaterializationMode != PipelineMaterializationMode.TrackChanges)
                return null;

            // The column is recognised by
            // WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn rather than by a
            // configured name. Any single match is enough to pass.
            return _schema.Columns.Any(c => WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(c));
        }
    }
}
