using System;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule for validating that the warehouse is initialized.
/// </summary>
internal class WarehouseIsInitializedValidationRule : IValidationRule
{
    private IWarehouseStatusChecker warehouseStatusChecker;

    /// <summary>
    /// Initializes a new instance of the <see cref="WarehouseIsInitializedValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">Context for current validation.</param>
    /// <param name="warehouseStatusChecker">The warehouse status checker.</param>
    public WarehouseIsInitializedValidationRule(IValidationContext validationContext, IWarehouseStatusChecker warehouseStatusChecker)
    {
        this.warehouseStatusChecker = warehouseStatusChecker;

        ValidationContext = validationContext;
    }

    /// <summary>
    /// Gets the code of the rule.
    /// </summary>
    public Enum Code
    {
        get
        {
            return ValidationCode.WarehouseNeedsInitialization;
        }
    }

    /// <summary>
    /// Gets the current validation context.
    /// </summary>
    public IValidationContext ValidationContext { get; }

    /// <summary>
    /// Gets the severity level of the validation.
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
            return new StringFormatArguments();
        }
    }

    /// <summary>
    /// Validates whether some condition is satisfied.
    /// </summary>
    /// <returns>TRUE if valid; FALSE if invalid; NULL if unable to determine.</returns>
    public bool? Validate()
    {
        // If the warehouse could not be read, this rule abstains and leaves the error to
        // WarehouseCanBeReadValidationRule, so it is not reported twice.
        if (warehouseStatusChecker.WarehouseStatus.FailureMessage != null)
        {
            return null;
        }

        // A null ownership status becomes the enum's default value. Any status other than CanOwn
        // passes, because this model is not the one to initialise that warehouse.
        if (warehouseStatusChecker.WarehouseStatus.OwnershipStatus.GetValueOrDefault() != WarehouseOwnershipStatus.CanOwn)
        {
            return true;
        }

        // No current version means the warehouse has never been set up, so initialisation is
        // needed.
        if (warehouseStatusChecker.WarehouseStatus.CurrentVersion == null)
        {
            return false;
        }

        // When the version is at or above the latest, the IsInitialized flag decides, and it may
        // be null. For example, current 2.1 against latest 2.1 returns IsInitialized.
        if (warehouseStatusChecker.WarehouseStatus.CurrentVersion >= warehouseStatusChecker.WarehouseStatus.LatestVersion)
        {
            return warehouseStatusChecker.WarehouseStatus.IsInitialized;
        }

        // An older warehouse version is not judged here, so the rule returns null.
        return null;
    }
}
