using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Validation for the processing configuration.
/// </summary>
internal class ProcessConfigurationRulesProvider : IProcessConfigurationRulesProvider
{
    private IReadOnlyModel model;
    private IWarehouseOnlyModelJudge warehouseOnlyModelJudge;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessConfigurationRulesProvider"/> class.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <param name="warehouseOnlyModelJudge">The warehouse only model judge.</param>
    public ProcessConfigurationRulesProvider(IReadOnlyModel model, IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
    {
        this.model = model;
        this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
    }

    /// <summary>
    /// Gets the rules.
    /// </summary>
    /// <param name="validationContext">The validation context.</param>
    /// <param name="processConfiguration">The processing context.</param>
    /// <returns>THe validation rules.</returns>
    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, ProcessConfiguration processConfiguration)
    {
        // The record "with" expression makes a copy, so the caller's context is left unchanged.
        // Rules that read ValidationContext.ProcessConfiguration depend on this assignment
        // happening first.
        validationContext = validationContext with { ProcessConfiguration = processConfiguration };

        // All five rules are always yielded. The ones that do not apply return null by themselves
        // instead of being left out.
        yield return new ProcessConfigurationNameUniqueValidationRule(validationContext);
        yield return new ProcessConfigurationProcessWarehouseHasTargetsValidationRule(validationContext);
        yield return new ProcessConfigurationHasTargetsValidationRule(validationContext, processConfiguration, warehouseOnlyModelJudge);
        yield return new ProcessConfigurationPipelineExistsValidationRule(validationContext, model, processConfiguration);
        yield return new ProcessConfigurationDataScriptExistsValidationRule(validationContext, model, processConfiguration);
    }
}
