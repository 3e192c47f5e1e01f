/*
 * Checks that the created-date column from the auto-load settings, after being found by name in
 * the source schema, also appears in the staging schema, and reports a missing one as an error
 * under the created-date-missing-from-staging code. Validate gives no verdict (null) when no
 * created-date column name is set.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class AutoSourceLoadCreatedDateColumnIsSelectedValidationRule
          : IValidationRule
    {
        private readonly IPipelineTableSchema _sourceSchema;
        private readonly IPipelineTableSchema _stagingSchema;
        private readonly AutoLoadSettings _settings;

        public AutoSourceLoadCreatedDateColumnIsSelectedValidationRule(IValidationContext validationContext, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema, AutoLoadSettings settings)
        {
            _sourceSchema = sourceSchema;
            _stagingSchema = stagingSchema;
            _settings = settings;
            ValidationContext = validationContext;
        }

        public System.Enum Code
        {
            get { return DomainModel.Validation.ValidationCode.AutoSourceLoadCreatedDateColumnMissingFromStaging; }
        }

        public IValidationContext ValidationContext { get; }

        public Severity Severity
        {
            get { return Severity.Error; }
        }

        public IStringFormatArguments MessageArguments
        {
            // A null column name becomes an empty string so the message can still be formatted.
            get { return new StringFormatArguments(_settings.CreatedDateColumnName ?? string.Empty); }
        }

        public bool? Validate()
        {
            if (_settings.CreatedDateColumnName.IsNullOrEmpty())
                return null;

            var columnName = new DatabaseName(_settings.CreatedDateColumnName);

            // The staging schema is indexed by the source column's Id, not by name, so a staging
            // column counts as selected only when it carries the same Id as the source column. For
            // example, a source column with Id 7 yields true only if the staging schema has a
            // column at Id 7. OrNullable turns the result into the bool? that Validate returns.
            var isSelected =
                _sourceSchema.GetColumnByName(columnName)
                   .Maybe((sourceColumn) => _stagingSchema[sourceColumn.Id] is not null)
                   .OrNullable();

            return isSelected;
        }
    }
}
