/*
 * Checks that the timestamp column from the incremental timestamp settings also exists in the
 * staging schema, at a severity the caller picks. The column is first found by name in the source
 * schema, then matched in staging by id. The rule set adds this rule for both overridden settings,
 * at Error, and inherited settings, at Warning.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class TimestampColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _sourceSchema;
        private readonly IPipelineTableSchema _stagingSchema;
        private readonly IncrementalLoadTimestampColumnSettings _incrementalTimestampSettings;
        private readonly Severity _severity;

        public TimestampColumnIsSelectedValidationRule(
            IValidationContext validationContext,
            IPipelineTableSchema sourceSchema,
            IPipelineTableSchema stagingSchema,
            IncrementalLoadTimestampColumnSettings incrementalTimestampSettings,
            Severity severity)
        {
            _sourceSchema = sourceSchema;
            _stagingSchema = stagingSchema;
            _incrementalTimestampSettings = incrementalTimestampSettings;
            _severity = severity;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.TimestampIncrementalLoadColumnMissingFromStaging;

        public IValidationContext ValidationContext { get; }
        public Severity Severity => _severity;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_incrementalTimestampSettings.ColumnName);

        public bool? Validate()
        {
            // Each step runs on the result of the one before: settings, then the source column by
            // name, then the staging check by id. OrNullable turns the outcome into a bool?.
            return _incrementalTimestampSettings.Maybe(setting =>
                    _sourceSchema.GetColumnByName(new DatabaseName(setting.ColumnName)))
                .Select(sourceTimestampColumn => _stagingSchema[sourceTimestampColumn.Id] != null)
                .OrNullable();
        }
    }
}
