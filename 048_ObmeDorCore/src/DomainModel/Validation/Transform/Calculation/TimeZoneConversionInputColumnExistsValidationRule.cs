/*
 * Reports an error when the input column of a time zone conversion cannot be resolved against the
 * schema that exists before the calculation. The input column is wrapped in a Maybe, resolved, and
 * the resolved column is tested for null.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Calculation
{
    internal sealed class TimeZoneConversionInputColumnExistsValidationRule : IValidationRule
    {
        private readonly IHydratedTimeZoneConversionSettings _settings;
        private readonly IPipelineTableSchema _preCalculationSchema;

        public TimeZoneConversionInputColumnExistsValidationRule(IValidationContext validationContext, IHydratedTimeZoneConversionSettings settings, IPipelineTableSchema preCalculationSchema)
        {
            _settings = settings;
            _preCalculationSchema = preCalculationSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.TimeZoneConversionInputColumnMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Reads InputColumn.Name directly, so building the message relies on the input column
        /// being set. The unset case is what TimeZoneConversionHasInputColumnValidationRule tests.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_settings.InputColumn.Name);

        /// <summary>
        /// Maybe() wraps a possibly null input column, so an unset column is never dereferenced.
        /// The verdict then comes from OrNullable instead of from Resolve.
        /// </summary>
        public bool? Validate()
            => _settings.InputColumn.Maybe()
                                    .Select(c => c.Resolve(_preCalculationSchema) != null)
                                    .OrNullable();
    }
}
