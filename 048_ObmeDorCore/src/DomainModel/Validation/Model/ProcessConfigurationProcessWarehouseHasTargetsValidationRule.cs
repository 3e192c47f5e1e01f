using System;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the processing configuration have targets.
/// </summary>
internal class ProcessConfigurationProcessWarehouseHasTargetsValidationRule : IValidationRule
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessConfigurationProcessWarehouseHasTargetsValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    public ProcessConfigurationProcessWarehouseHasTargetsValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public Enum Code
    {
        get
        {
            return ValidationCode.ProcessConfigurationProcessWarehouseHasNoTargets;
        }
    }

    /// <summary>
    /// Gets the current validation context.
    /// </summary>
    public IValidationContext ValidationContext { get; }

    /// <summary>
    /// Gets the severity of a validation result if it fails.
    /// </summary>
    public Severity Severity
    {
        get
        {
            return Severity.Error;
        }
    }

    /// <summary>
    /// Gets a list of arguments to use for formatting the validation message.
    /// </summary>
    public IStringFormatArguments MessageArguments
    {
        get
        {
            // This rule reads the configuration from the context, so it relies on the context
            // having been given a ProcessConfiguration first, as ProcessConfigurationRulesProvider
            // does.
            return new StringFormatArguments(ValidationContext.ProcessConfiguration.Name);
        }
    }

    /// <summary>
    /// Validates whether some condition is satisfied.
    /// </summary>
    /// <returns>TRUE if valid; FALSE if invalid; NULL if unable to determine.</returns>
    public bool? Validate()
    {
        // When the warehouse is not processed, the rule abstains with null.
        if (!ValidationContext.ProcessConfiguration.Options.ProcessWarehouse)
        {
            return null;
        }

        // One kind of target is enough: any pipeline selection, or any data-script selection.
        return HasPipelineTargets || HasDataScriptTargets;
    }

    private bool HasPipelineTargets
    {
        get
        {
            // Selected tags count as pipeline targets even though they are not pipeline ids, so a
            // configuration holding only tags passes.
            return ValidationContext.ProcessConfiguration.Options.AllPipelinesSelected ||
                    ValidationContext.ProcessConfiguration.Options.SelectedPipelineIds.Any() ||
                    ValidationContext.ProcessConfiguration.Options.SelectedTags.Any();
        }
    }

    private bool HasDataScriptTargets
    {
        get
        {
            return ValidationContext.ProcessConfiguration.Options.AllDataScriptsSelected ||
                   ValidationContext.ProcessConfiguration.Options.SelectedDataScriptIds.Any();
        }
    }
}
