/*
 * Produces the validation rules for one calculated column. Three common rules come first, followed
 * by the rules for the specific calculation kind. The settings' Match selects one of three
 * injected rule sets (SQL expression, time-zone conversion or template) and forwards the resolver,
 * context and schema to it.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class CalculationSettingsRuleSet
    {
        private readonly ISqlExpressionCalculationSettingsRuleSet _sqlExpressionCalculationSettingsRuleSet;
        private readonly ITimeZoneConversionSettingsRuleSet _timeZoneConversionSettingsRuleSet;
        private readonly ICalculationTemplateSettingsRuleSet _calculationTemplateSettingsRuleSet;

        public CalculationSettingsRuleSet(ISqlExpressionCalculationSettingsRuleSet sqlExpressionCalculationSettingsRuleSet, ITimeZoneConversionSettingsRuleSet timeZoneConversionSettingsRuleSet, ICalculationTemplateSettingsRuleSet calculationTemplateSettingsRuleSet)
        {
            _sqlExpressionCalculationSettingsRuleSet = sqlExpressionCalculationSettingsRuleSet;
            _timeZoneConversionSettingsRuleSet = timeZoneConversionSettingsRuleSet;
            _calculationTemplateSettingsRuleSet = calculationTemplateSettingsRuleSet;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IHydratedCalculationSettings settings, 
            IParameterResolver parameterResolver, IPipelineTableSchema preTransformSchema)
        {
            // The with expression yields a copy carrying this column's output column id, so every
            // rule built below reports against this column. The caller's context keeps its
            // original id.
            validationContext = validationContext with { ColumnSettingsOutputColumnId = settings.OutputColumnId };
            // The common checks are settings validity, resolvable prerequisites and an applied
            // expression, and every calculation kind gets them.
            yield return new CalculationSettingValidationRule(validationContext, settings);
            yield return new CalculatedColumnPrerequisiteMustExistValidationRule(validationContext, settings);
            yield return new CalculatedColumnExpressionHasBeenAppliedValidationRule(validationContext, settings);

            // As an iterator, this creates rules only as the caller enumerates them: first the
            // three common rules, then the kind-specific ones.
            foreach (var rule in SpecificCalculationRules(settings, parameterResolver, validationContext, preTransformSchema))
                yield return rule;
        }

        /// <summary>
        /// Each lambda receives the settings narrowed to one calculation kind and forwards them,
        /// with the already-narrowed context, to the matching rule set.
        /// </summary>
        private IEnumerable<IValidationRule> SpecificCalculationRules(IHydratedCalculationSettings settings, IParameterResolver parameterResolver, ValidationContext validationContext,
            IPipelineTableSchema preTransformSchema) =>
            settings.Match(sqlExpression => _sqlExpressionCalculationSettingsRuleSet.GetRules(sqlExpression, parameterResolver, validationContext, preTransformSchema),
                           timeZoneConversion => _timeZoneConversionSettingsRuleSet.GetRules(timeZoneConversion, parameterResolver, validationContext, preTransformSchema),
                           template => _calculationTemplateSettingsRuleSet.GetRules(template, parameterResolver, validationContext, preTransformSchema));
    }
}
