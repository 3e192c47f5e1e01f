/*
 * Requires a warehouse modified-time column on table-materialized pipelines that do warehouse
 * incremental loads or use Auto mode. View and track-changes modes return null. The gating switch
 * matches the key-column rule, but here Auto mode gets no pass: the schema must contain a column
 * marked as the warehouse modified-time column.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class TimestampColumnExistsForWarehouseIncrementalLoadValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _schema;

        public TimestampColumnExistsForWarehouseIncrementalLoadValidationRule(IValidationContext validationContext,
            IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.PipelineHasNoTimestampColumnForIncremental;

        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            switch (ValidationContext.Pipeline.GetDerivedMaterializationMode())
            {
               case WarehouseMaterializationMode.Table:
                  if (!ValidationContext.Pipeline.PerformWarehouseIncrementalLoad && ValidationContext.Pipeline.MaterializationMode != PipelineMaterializationMode.Auto)
                  {
                     return null;
                  }
                  break;
               case WarehouseMaterializationMode.View:
                  return null;
               case WarehouseMaterializationMode.TrackChanges:
                  return null;
               default:
                  // An unknown materialization mode throws rather than skipping the check.
                  throw new ArgumentOutOfRangeException(nameof(ValidationContext.Pipeline.GetDerivedMaterializationMode));
            }

            // An empty column list fails.
            return _schema.Columns.Any(c => c.IsWarehouseModifiedTimeColumn());
        }
    }
}
