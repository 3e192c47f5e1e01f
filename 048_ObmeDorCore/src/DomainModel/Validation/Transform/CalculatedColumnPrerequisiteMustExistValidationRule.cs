/*
 * Reports an error when a calculation depends on pipeline references that no longer resolve.
 * Validate and the message arguments both run the same filter over the settings' Dependencies. The
 * message therefore lists the names of the invalid references, joined by commas, for example "A,
 * B".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class CalculatedColumnPrerequisiteMustExistValidationRule : IValidationRule
    {
        private readonly IHydratedCalculationSettings _calculationSettings;

        public CalculatedColumnPrerequisiteMustExistValidationRule(IValidationContext validationContext, IHydratedCalculationSettings calculationSettings)
        {
            _calculationSettings = calculationSettings;
            ValidationContext = validationContext;
        }

        public Enum? Code => ValidationCode.CalculationPrerequisiteMissing;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(UnresolvedDependencies().Select(d => d.Name).Join(", "));
        /// <summary>
        /// Passes when no dependency is invalid, which includes a calculation with no dependencies.
        /// </summary>
        public bool? Validate() => UnresolvedDependencies().None();
        /// <summary>
        /// This is a lazy query, so it is evaluated afresh on each call. The message reflects the
        /// state of the dependencies at the time it is read.
        /// </summary>
        private IEnumerable<IPipelineReference> UnresolvedDependencies() => _calculationSettings.Dependencies.Where(dependency => !dependency.IsValid);
    }
}
