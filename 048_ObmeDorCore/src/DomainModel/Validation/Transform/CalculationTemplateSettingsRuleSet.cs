/*
 * Builds the validation rules for a calculation template's settings as a lazy sequence. GetRules
 * always yields a template-existence rule first, then looks up the template's metadata and stops
 * if there is none. Otherwise each setting is paired with its metadata by key, and RulesForSetting
 * dispatches on the setting's kind to a per-kind builder. Array settings recurse back through
 * RulesForSetting for every item in every group, so nested settings are handled the same way. Each
 * setting's rules get a copy of the context naming that setting, and array items also name their
 * group.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.CalculationTemplates;
using ObmeDor.CalculationTemplates.Metadata.Settings;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Validation.Transform.Calculation;
using ObmeDor.Core.Relational.Query;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class CalculationTemplateSettingsRuleSet : ICalculationTemplateSettingsRuleSet
    {
        private readonly ICalculationTemplates _calculationTemplates;
        public CalculationTemplateSettingsRuleSet(ICalculationTemplates calculationTemplates)
        {
            _calculationTemplates = calculationTemplates;
        }
        public IEnumerable<IValidationRule> GetRules(
            IHydratedCalculationTemplateSettings settings,
            IParameterResolver parameterResolver,
            ValidationContext validationContext,
            IPipelineTableSchema preTransformSchema)
        {
            // Yielded before the metadata lookup, so the existence rule is reported even when the
            // template is unknown and the rest is skipped.
            yield return new CalculationTemplateExistsValidationRule(validationContext, settings, _calculationTemplates);
            // Because this is an iterator, GetMetadata runs only when enumeration moves past the
            // first rule.
            var template = _calculationTemplates.GetMetadata(settings.TemplateId);
            if (template == null)
                yield break;
            // ToDictionary throws if two metadata entries share a key, and the indexer below
            // throws KeyNotFoundException for a setting whose key has no metadata, so settings and
            // metadata must agree on keys.
            var settingMetadata = template.Settings.ToDictionary(m => m.Key);
            // The with expression copies the context record for each setting and leaves the
            // caller's context unchanged.
            foreach (var rule in settings.Settings.SelectMany(setting => RulesForSetting(
                setting,
                settingMetadata[setting.Key],
                parameterResolver,
                validationContext with { CalculationTemplateSetting = setting },
                preTransformSchema,
                settings.TemplateId)))
            {
                yield return rule;
            }
        }
        private static IEnumerable<IValidationRule> RulesForSetting(
            IHydratedCalculationTemplateSetting setting,
            ICalculationTemplateSettingMetadata metadata,
            IParameterResolver parameterResolver,
            ValidationContext validationContext,
            IPipelineTableSchema preTransformSchema,
            CalculationTemplateId templateId)
        {
            // Match takes exactly one branch by setting kind, and enum settings produce no rules.
            // The expression and array branches cast the metadata to their specific type, which
            // throws InvalidCastException if the metadata kind differs.
            return setting.Match(
                expression => ExpressionTemplateSettingRules(validationContext, expression, (IExpressionCalculationTemplateSettingMetadata)metadata, parameterResolver),
                parameter => ParameterSettingValidationRules(validationContext, parameter, parameterResolver),
                column => ColumnSettingValidationRules(validationContext, column, preTransformSchema, templateId),
                @enum => Enumerable.Empty<IValidationRule>(),
                array => ArraySettingRules(
                    validationContext,
                    array,
                    (IArrayCalculationTemplateSettingMetadata)metadata,
                    parameterResolver,
                    preTransformSchema,
                    templateId));
        }
        private static IEnumerable<IValidationRule> ExpressionTemplateSettingRules(
            IValidationContext validationContext,
            IHydratedCalculationTemplateExpressionSetting expression,
            IExpressionCalculationTemplateSettingMetadata metadata,
            IParameterResolver parameterResolver)
        {
            // The not-empty rule is added only when the metadata forbids an empty expression, so
            // an optional expression left blank yields no rules.
            if(!metadata.CanBeEmpty)
                yield return new ExpressionCalculationTemplateSettingNotEmptyValidationRule(expression, validationContext);
            if (expression.Expression.IsNotEmptyOrWhiteSpace())
            {
                var expressionCheck = new PipelineExpressionParametersExistValidationRule(
                    validationContext,
                    expression.Expression,
                    new ExpressionParametersExistChecker(new ParameterTokenReplacer(), parameterResolver),
                    ValidationCode.CalculationParametersDoNotExist);
                yield return expressionCheck;
                // One reference-exists rule is yielded per token, so an expression with three
                // tokens yields three of them after the parameter check.
                foreach (var pipelineReference in expression.Tokens)
                {
                    yield return new ExpressionCalculationTemplateSettingPipelineReferenceExistsValidationRule(
                        pipelineReference,
                        validationContext);
                }
            }
        }
        private static IEnumerable<IValidationRule> ParameterSettingValidationRules(
            IValidationContext validationContext,
            CalculationTemplateParameterSetting parameter,
            IParameterResolver parameterResolver)
        {
            // The is-set rule is always yielded, followed by one existence rule per parameter
            // reference in the value. An empty value yields only the is-set rule.
            yield return new CalculationParameterSettingIsSetValidationRule(validationContext, parameter);
            foreach (var paramRef in parameter.Value)
            {
                yield return new CalculationParameterExistsValidationRule(
                    validationContext,
                    parameterResolver,
                    ValidationCode.ParameterCalculationTemplateSettingParameterDoNotExist,
                    paramRef);
            }
        }
        private static IEnumerable<IValidationRule> ColumnSettingValidationRules(
            IValidationContext validationContext,
            CalculationTemplateColumnSetting setting,
            IPipelineTableSchema preTransformSchema,
            CalculationTemplateId templateId)
        {
            yield return new CalculationColumnSettingIsSetValidationRule(validationContext, setting);
            yield return new CalculationColumnSettingExistsValidationRule(validationContext, setting, preTransformSchema);
            // The date-type check is added only for the template with id DateDiff, and only while
            // the DateDiffValidationError switch is enabled. Every other column setting gets just
            // the two rules above.
            if (templateId == new CalculationTemplateId("DateDiff") && ModellerCoreSwitch.DateDiffValidationError.Enabled)
                yield return new CalculationColumnIsDateTypeValidationRule(validationContext, setting, preTransformSchema);
        }
        private static IEnumerable<IValidationRule> ArraySettingRules(
            ValidationContext validationContext,
            IHydratedCalculationTemplateArraySetting array,
            IArrayCalculationTemplateSettingMetadata metadata,
            IParameterResolver parameterResolver,
            IPipelineTableSchema preTransformSchema,
            CalculationTemplateId templateId)
        {
            // Item metadata is keyed the same way as top-level metadata, so a duplicate item key,
            // or an item setting with no matching key, throws here or in the indexer below.
            var groupMetadata = metadata.ItemSettings.ToDictionary(s => s.Key);
            // Each item's context names both the item setting and its group. templateId is passed
            // through, so column items of a DateDiff template still get the date-type check.
            var itemRules = array.Groups.SelectMany(group => group.SelectMany(setting => RulesForSetting(
                setting,
                groupMetadata[setting.Key],
                parameterResolver, 
                validationContext with { CalculationTemplateSetting = setting, CalculationTemplateSettingGroup = group},
                preTransformSchema,
                templateId)));

            foreach (var rule in itemRules)
                yield return rule;
        }
    }
}
