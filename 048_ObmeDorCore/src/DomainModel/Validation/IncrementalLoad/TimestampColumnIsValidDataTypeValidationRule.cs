using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    /// <summary>
    /// Checks the staging column named by the timestamp settings; the caller picks the severity.
    /// </summary>
    public class TimestampColumnIsValidDataTypeValidationRule
          : IValidationRule
    {
        private readonly IPipelineTableSchema _stagingSchema;
        private readonly IncrementalLoadTimestampColumnSettings _incrementalTimestampSettings;
        private readonly Severity _severity;

        public TimestampColumnIsValidDataTypeValidationRule(ValidationContext validationContext, IPipelineTableSchema stagingSchema, IncrementalLoadTimestampColumnSettings incrementalTimestampSettings, Severity severity)
        {
            _stagingSchema = stagingSchema;
            _incrementalTimestampSettings = incrementalTimestampSettings;
            _severity = severity;
            ValidationContext = validationContext;
        }

        public System.Enum Code
        {
            get { return DomainModel.Validation.ValidationCode.TimestampColumnDataTypeInvalid; }
        }

        public IValidationContext ValidationContext { get; }

        public Severity Severity
        {
            get { return this._severity; }
        }

        public IStringFormatArguments MessageArguments
        {
            get { return new StringFormatArguments(_incrementalTimestampSettings.ColumnName); }
        }

        /// <summary>
        /// A missing column gives null, so existence is left to another rule and is not reported
        /// twice.
        /// </summary>
        public bool? Validate()
        {
            //do nothing when the column is not found
            var column = StagingColumn();
            if (column is null)
                return null;

            //allow every data type except picklists
            return column.DataType.Match(
                    _ => true, //int is fine
                    _ => true, //string is fine
                    _ => true, //dates are fine
                    _ => true, //numeric types are fine
                    _ => true, //binary types are fine
                    _ => true, //boolean types are fine
                    _ => true, //date types are fine
                    _ => false); //picklist types are NOT fine!
        }

         /// <summary>
         /// Settings are read through Safe, so the lookup does not dereference null settings
         /// directly.
         /// </summary>
         private IColumn StagingColumn()
        {
            return _stagingSchema.GetColumnByName(_incrementalTimestampSettings.Safe(settings => new DatabaseName(settings.ColumnName)));
        }


    }
}
