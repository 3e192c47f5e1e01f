/*
 * Checks that the timestamp column named in the incremental timestamp settings exists in the
 * source schema, at a severity the caller picks. The rule set builds this rule only for overridden
 * settings, at Error. Whether staging carries the column is left to the selected-column rule.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class TimestampColumnExistsInSourceValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _sourceSchema;
        private readonly IncrementalLoadTimestampColumnSettings _incrementalTimestampSettings;
        private readonly Severity _severity;

        public TimestampColumnExistsInSourceValidationRule(
            IValidationContext validationContext,
            IPipelineTableSchema sourceSchema,
            IncrementalLoadTimestampColumnSettings incrementalTimestampSettings,
            Severity severity)
        {
            _sourceSchema = sourceSchema;
            _incrementalTimestampSettings = incrementalTimestampSettings;
            _severity = severity;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.TimestampIncrementalLoadColumnMissingFromSource;

        public IValidationContext ValidationContext { get; }
        public Severity Severity => _severity;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_incrementalTimestampSettings.ColumnName);

        public bool? Validate()
        {
            // With null settings the rule does not apply, so Validate reports null.
            if (_incrementalTimestampSettings == null)
            {
                return null;
            }
            // The name is wrapped as a DatabaseName for the lookup by name in the source schema.
            var sourceTimestampColumnName = _incrementalTimestampSettings != null
                ? new DatabaseName(_incrementalTimestampSettings.ColumnName)
                : null;
            // The check passes as soon as any source column answers to the name.
            return _sourceSchema.GetColumnByName(sourceTimestampColumnName) != null;
        }
    }
}
