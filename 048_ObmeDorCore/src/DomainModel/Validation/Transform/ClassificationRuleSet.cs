/*
 * Shared single instance that yields the two rules for a classification step. These check that the
 * step's condition columns exist in the schema before the transform, and that their data types
 * fit, with help from the injected conversion judge.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Validation.Transform.Classification;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

[SingleInstance]
internal class ClassificationRuleSet : IClassificationRuleSet
{
    public ClassificationRuleSet(
        ICanConvertValueJudge canConvertJudge)
    {
        _canConvertJudge = canConvertJudge;
    }

    public IEnumerable<IValidationRule> GetRules(
        ValidationContext validationContext,
        ClassificationSettings classificationSettings,
        IPipelineTableSchema preTransformSchema)
    {
        // The step comes from the caller's context unchanged, so that context must already have
        // Step set for these rules to know which step to check.
        yield return new ClassificationStepConditionColumnsExistValidationRule(
            validationContext,
            classificationSettings,
            validationContext.Step,
            preTransformSchema);

        yield return new ClassificationStepConditionDataTypesValidationRule(
            validationContext,
            _canConvertJudge,
            classificationSettings,
            validationContext.Step,
            preTransformSchema);
    }

    private ICanConvertValueJudge _canConvertJudge;
}
