using System;
using GarmeFen.Core.Licensing;
using IAllModelsLimitInfoManager = ObmeDor.Core.Warehouse.IWarehouseStorageLimitEnforcer;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the warehouse storage process limit has not been exceeded.
/// </summary>
internal class WarehouseStorageProcessLimitValidationRule : IValidationRule
{
    private IAllModelsLimitInfoManager allModelsLimitInfoManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="WarehouseStorageProcessLimitValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    /// <param name="allModelsLimitInfoManager">The limit info manager.</param>
    public WarehouseStorageProcessLimitValidationRule(
        IValidationContext validationContext,
        IAllModelsLimitInfoManager allModelsLimitInfoManager)
    {
        this.allModelsLimitInfoManager = allModelsLimitInfoManager;

        ValidationContext = validationContext;
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public Enum Code
    {
        get
        {
            return ValidationCode.WarehouseStorageProcessLimitExceeded;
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
            // The message reports the configured limit from the manager, not the current count, so
            // it reads the same each time the rule fails.
            return new StringFormatArguments(allModelsLimitInfoManager.BreachingProcessesLimit);
        }
    }

    /// <summary>
    /// Validates whether some condition is satisfied.
    /// </summary>
    /// <returns>TRUE if valid; FALSE if invalid; NULL if unable to determine.</returns>
    public bool? Validate()
    {
        // The manager decides whether the limit is breached. This rule only inverts that answer,
        // so it never returns null.
        return !allModelsLimitInfoManager.BreachingProcessesLimitExceeded();
    }
}
