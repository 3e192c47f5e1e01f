/*
 * Reports an error when a time zone conversion's settings have no input column set. It only tests
 * for null, so it says nothing about whether the column exists in a schema or has a usable type.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Calculation
{
    internal sealed class TimeZoneConversionHasInputColumnValidationRule : IValidationRule
    {
        private readonly IHydratedTimeZoneConversionSettings _settings;

        public TimeZoneConversionHasInputColumnValidationRule(IValidationContext validationContext, IHydratedTimeZoneConversionSettings settings)
        {
            _settings = settings;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.TimeZoneConversionHasNoInputColumn;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The message names the conversion by its display name, since there is no input column to
        /// name.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_settings.Name.Display);

        public bool? Validate()
            => _settings.InputColumn != null;
    }
}
