/*
 * Builds the validation rules for a calculation transform. It flattens, in column-settings order,
 * the rules that CalculationSettingsRuleSet produces for each calculated column. The same context,
 * parameter resolver and pre-transform schema are passed to each call.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class CalculationRuleSet
    {
        private readonly CalculationSettingsRuleSet _calculationSettingsRuleSet;

        public CalculationRuleSet(CalculationSettingsRuleSet calculationSettingsRuleSet)
        {
            _calculationSettingsRuleSet = calculationSettingsRuleSet;
        }

        /// <summary>
        /// SelectMany is lazy, so no per-column rules are built until the result is enumerated.
        /// With no column settings the result is empty.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IHydratedCalculationTransformSettings settings, IParameterResolver parameterResolver, IPipelineTableSchema preTransformSchema) => settings.ColumnSettings.SelectMany(calc => _calculationSettingsRuleSet.GetRules(validationContext, calc, parameterResolver, preTransformSchema));
    }
}
