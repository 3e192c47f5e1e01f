/*
 * Checks that the modified-date column named in the auto-load settings exists in the source table
 * schema, and reports a missing one as an error under the modified-date-missing-from-source code.
 * Validate gives no verdict (null) when no modified-date column name is set; otherwise it wraps
 * the name in a DatabaseName and looks it up in the source schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class AutoSourceLoadModifiedDateColumnExistsInSourceValidationRule
       : IValidationRule
    {
        private readonly IPipelineTableSchema _sourceSchema;
        private readonly AutoLoadSettings _settings;

        public AutoSourceLoadModifiedDateColumnExistsInSourceValidationRule(IValidationContext validationContext, IPipelineTableSchema sourceSchema, AutoLoadSettings settings)
        {
            _sourceSchema = sourceSchema;
            _settings = settings;
            ValidationContext = validationContext;
        }

        public System.Enum Code
        {
            get { return DomainModel.Validation.ValidationCode.AutoSourceLoadModifiedDateColumnMissingFromSource; }
        }

        public IValidationContext ValidationContext { get; }

        public Severity Severity
        {
            get { return Severity.Error; }
        }

        public IStringFormatArguments MessageArguments
        {
            // A null column name is passed on as an empty string, so the message arguments can be
            // built even when Validate skipped the check.
            get { return new StringFormatArguments(_settings.ModifiedDateColumnName ?? string.Empty); }
        }

        public bool? Validate()
        {
            if (_settings.ModifiedDateColumnName.IsNullOrEmpty())
                return null;

            var columnName = new DatabaseName(_settings.ModifiedDateColumnName);

            // True when the source schema finds a column by that name, false otherwise.
            return _sourceSchema.GetColumnByName(columnName) is not null;
        }
    }


}
