/*
 * Checks that the auto-load modified-date column named in the settings is also present in the
 * staging schema. The column is first found by name in the source schema. Staging is then matched
 * by that column's id rather than by name, so a staging column under another name still counts.
 * With no column name configured, Validate returns null, so the rule does not apply.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class AutoSourceLoadModifiedDateColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _sourceSchema;
        private readonly IPipelineTableSchema _stagingSchema;
        private readonly AutoLoadSettings _settings;

        public AutoSourceLoadModifiedDateColumnIsSelectedValidationRule(
            IValidationContext validationContext,
            IPipelineTableSchema sourceSchema,
            IPipelineTableSchema stagingSchema,
            AutoLoadSettings settings)
        {
            _sourceSchema = sourceSchema;
            _stagingSchema = stagingSchema;
            _settings = settings;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AutoSourceLoadModifiedDateColumnMissingFromStaging;

        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        /// <summary>
        /// A null column name is passed as an empty string, so the message still gets its one
        /// argument.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_settings.ModifiedDateColumnName ?? string.Empty);

        public bool? Validate()
        {
            if (_settings.ModifiedDateColumnName.IsNullOrEmpty())
            {
                return null;
            }
            var modifiedDateColumnName = new DatabaseName(_settings.ModifiedDateColumnName);
            // Staging is searched by id only when the source column was found by name; otherwise
            // OrNullable gives its value for an empty result.
            return _sourceSchema.GetColumnByName(modifiedDateColumnName).Maybe(sourceColumn => _stagingSchema[sourceColumn.Id] != null).OrNullable();
        }
    }
}
