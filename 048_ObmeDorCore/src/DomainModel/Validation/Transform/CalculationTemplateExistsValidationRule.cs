/*
 * Error-severity rule that checks the calculation template named by the settings' template id
 * exists, by asking the template store for that template's metadata. The message carries the
 * template id so the missing template can be named.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.CalculationTemplates;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class CalculationTemplateExistsValidationRule : IValidationRule
    {
        private readonly IHydratedCalculationTemplateSettings settings;
        private readonly ICalculationTemplates calculationTemplates;
        
        public CalculationTemplateExistsValidationRule(
            IValidationContext validationContext,
            IHydratedCalculationTemplateSettings settings,
            ICalculationTemplates calculationTemplates)
        {
            this.settings = settings;
            this.calculationTemplates = calculationTemplates;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.CalculationTemplateDoNoExist;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Validation.Severity.Error;
        /// <summary>
        /// The template id is cast to string to fill the message argument.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)settings.TemplateId);
        /// <summary>
        /// Any non-null metadata counts as existing; the metadata itself is not inspected.
        /// </summary>
        public Boolean? Validate() => calculationTemplates.GetMetadata(settings.TemplateId) != null;
    }
}
