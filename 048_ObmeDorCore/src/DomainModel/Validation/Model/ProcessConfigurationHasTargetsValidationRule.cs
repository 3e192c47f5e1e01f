using System;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the processing configuration have targets.
/// </summary>
internal class ProcessConfigurationHasTargetsValidationRule : IValidationRule
{
    private ProcessConfiguration processConfiguration;
    private IWarehouseOnlyModelJudge warehouseOnlyModelJudge;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessConfigurationHasTargetsValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    /// <param name="processConfiguration">The processing configuration.</param>
    /// <param name="warehouseOnlyModelJudge">The warehouse only model judge.</param>
    public ProcessConfigurationHasTargetsValidationRule(IValidationContext validationContext, ProcessConfiguration processConfiguration, IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
    {
        this.processConfiguration = processConfiguration;
        this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        ValidationContext = validationContext;
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public Enum Code
    {
        get
        {
            return ValidationCode.ProcessConfigurationHasNoTargets;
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
            return new StringFormatArguments(processConfiguration.Name);
        }
    }

    /// <summary>
    /// Validates whether some condition is satisfied.
    /// </summary>
    /// <returns>TRUE if valid; FALSE if invalid; NULL if unable to determine.</returns>
    public bool? Validate()
    {
        // Processing the warehouse is always enough. Processing the cube counts only when the
        // model has a cube. With both flags off the rule fails. This rule does not look at which
        // pipelines or scripts are selected; that is left to the other rules.
        return processConfiguration.Options.ProcessWarehouse || (processConfiguration.Options.ProcessCube && HasCube);
    }

    /// <summary>
    /// A model without a cube is one the judge calls warehouse-only. The judge is asked on each
    /// call, not cached.
    /// </summary>
    private bool HasCube
    {
        get
        {
            return !warehouseOnlyModelJudge.IsWarehouseOnly();
        }
    }
}
