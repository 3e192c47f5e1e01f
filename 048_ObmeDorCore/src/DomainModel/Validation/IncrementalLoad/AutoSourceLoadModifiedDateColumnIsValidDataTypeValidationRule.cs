/*
 * Checks the data type of the auto-load modified-date column as it appears in the staging schema.
 * StagingColumn resolves the configured name there. Validate returns null when no name is set or
 * no staging column has that name, since the selected-column rule covers a missing column.
 * Otherwise the data type is matched against eight cases, and only the third and seventh pass.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class AutoSourceLoadModifiedDateColumnIsValidDataTypeValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _stagingSchema;
        private readonly AutoLoadSettings _settings;

        public AutoSourceLoadModifiedDateColumnIsValidDataTypeValidationRule(
            ValidationContext validationContext,
            IPipelineTableSchema stagingSchema,
            AutoLoadSettings settings)
        {
            _stagingSchema = stagingSchema;
            _settings = settings;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AutoSourceLoadModifiedDateColumnDataTypeInvalid;

        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_settings.ModifiedDateColumnName ?? string.Empty);

        public bool? Validate()
        {
            var column = StagingColumn();
            if (column == null)
            {
                return null;
            }

            // Match takes one handler per data type case in a fixed order, so reordering these
            // lambdas changes which types are accepted.
            return column.DataType.Match(
                _ => false,
                _ => false,
                _ => true,
                _ => false,
                _ => false,
                _ => false,
                _ => true,
                _ => false);
        }

        private IColumn StagingColumn()
        {
            if (_settings.ModifiedDateColumnName.IsNullOrEmpty())
            {
                return null;
            }
            // The lookup is by name in staging, unlike the selected-column rule, which goes
            // through the source column's id.
            return _stagingSchema.GetColumnByName(new DatabaseName(_settings.ModifiedDateColumnName));
        }
    }
}
