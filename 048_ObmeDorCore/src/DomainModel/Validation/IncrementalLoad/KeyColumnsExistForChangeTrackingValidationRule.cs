/*
 * Checks that a pipeline materialized in track-changes mode has at least one key column, and
 * reports an error when it has none. In any other materialization mode Validate gives no verdict
 * (null).
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class KeyColumnsExistForChangeTrackingValidationRule
          : IValidationRule
    {
        /// <summary>
        /// Only the reference to the sequence is stored, so the sequence is enumerated when
        /// Validate runs, not at construction.
        /// </summary>
        private readonly IEnumerable<IColumn> _keyColumns;

        public KeyColumnsExistForChangeTrackingValidationRule(IValidationContext validationContext, IEnumerable<IColumn> keyColumns)
        {
            _keyColumns = keyColumns;
            ValidationContext = validationContext;
        }

        public System.Enum Code
        {
            get { return DomainModel.Validation.ValidationCode.PipelineHasNoKeyColumnsForChangeTracking; }
        }

        public IValidationContext ValidationContext { get; }

        public Severity Severity
        {
            get { return Severity.Error; }
        }

        public IStringFormatArguments MessageArguments
        {
            // The message takes no arguments, because there is no column name to report.
            get { return new StringFormatArguments(); }
        }

        public bool? Validate()
        {
            //do nothing when the materialization mode is not to track changes
            if (ValidationContext.Pipeline.MaterializationMode != PipelineMaterializationMode.TrackChanges)
                return null;

            // An empty sequence gives false, which raises the error.
            return (_keyColumns).Any();
        }
    }
}
