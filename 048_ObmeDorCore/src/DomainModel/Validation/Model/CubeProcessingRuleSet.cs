using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// The cube processing rule set.
/// </summary>
public class CubeProcessingRuleSet : ICubeProcessingRuleSet
{
    private IReadOnlyModel model;

    /// <summary>
    /// Initializes a new instance of the <see cref="CubeProcessingRuleSet"/> class.
    /// </summary>
    /// <param name="model">The model.</param>
    public CubeProcessingRuleSet(IReadOnlyModel model)
    {
        this.model = model;
    }

    /// <summary>
    /// Gets the rules.
    /// </summary>
    /// <param name="validationContext">The validation context.</param>
    /// <returns>THe validation rules.</returns>
    public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext)
    {
        // Only one cube rule is yielded here. Because of yield return, the rule is built when the
        // caller enumerates, not when GetRules is called.
        yield return new ModelHasDimensionAndMeasureGroupValidationRule(validationContext, model);
    }
}
