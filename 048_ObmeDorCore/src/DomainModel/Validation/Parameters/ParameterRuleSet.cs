/*
 * Registered as one shared instance under IParameterRuleSet, and yields the validation rules for a
 * single user parameter. It checks name uniqueness within the provider and across the model's
 * sources, that the name is alphanumeric, that the parameter has a value and a name, and that the
 * value fits its data type. The value-conversion judge is injected once and shared by every call.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Validation.Parameters;

[SingleInstance(As = new[] { typeof(IParameterRuleSet) })]
internal class ParameterRuleSet : IParameterRuleSet
{
    public ParameterRuleSet(
        ICanConvertValueJudge canConvertValueJudge)
    {
        _canConvertValueJudge = canConvertValueJudge;
    }

    public IEnumerable<IValidationRule> GetRules(
        ValidationContext validationContext,
        UserParameter parameter,
        IParameterProvider parameterProvider,
        IEnumerable<ParameterWithSource> paramsWithSource)
    {
        // Copies the context with this parameter set, so all six rules report against it without
        // changing the caller's context.
        validationContext = validationContext with
        {
            Parameter = parameter
        };
        yield return new ParameterNameIsUniqueValidationRule(
            validationContext,
            parameterProvider);

        // Checks the name against parameters from all sources, not only the provider in the rule
        // above.
        yield return new ParameterNameIsUniqueInModelValidationRule(
            validationContext,
            paramsWithSource,
            parameter);

        yield return new ParameterNameIsAlphanumericValidationRule(
            validationContext);

        yield return new ParameterHasValueValidationRule(
            validationContext);

        yield return new ParameterHasNameValidationRule(
            validationContext);

        yield return new ParameterValueIsCompatibleWithDataTypeValidationRule(
            validationContext,
            _canConvertValueJudge);
    }

    private ICanConvertValueJudge _canConvertValueJudge;
}

/// <summary>
/// Pairs a parameter with the Source text it came from; as a record it compares by value.
/// </summary>
public record ParameterWithSource(IParameter Parameter, string Source);
