/*
 * Requires key columns for warehouse incremental loads. Only table materialization is checked, and
 * only when warehouse incremental load is on or the materialization mode is Auto. View and
 * track-changes modes return null. An Auto pipeline passes without key columns, so the key list
 * decides the result only for non-Auto tables with incremental load enabled.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class KeyColumnsExistForWarehouseIncrementalLoadValidationRule : IValidationRule
    {
        private readonly IReadOnlyList<IColumn> _keyColumns;

        public KeyColumnsExistForWarehouseIncrementalLoadValidationRule(
            IValidationContext validationContext,
            IReadOnlyList<IColumn> keyColumns)
        {
            _keyColumns = keyColumns;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.PipelineHasNoKeyColumnsForIncremental;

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
                  // Any materialization mode not listed here makes validation throw instead of
                  // skipping the check.
                  throw new ArgumentOutOfRangeException(nameof(ValidationContext.Pipeline.GetDerivedMaterializationMode));
            }

            // Example: a non-Auto table with incremental load enabled and an empty key list
            // returns false; the same pipeline in Auto mode returns true.
            return ValidationContext.Pipeline.MaterializationMode == PipelineMaterializationMode.Auto || _keyColumns.Any();
        }
    }
}
