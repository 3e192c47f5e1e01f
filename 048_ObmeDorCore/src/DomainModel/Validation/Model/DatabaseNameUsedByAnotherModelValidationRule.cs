/*
 * Validation rule that passes when the warehouse status checker reports that the model can own its
 * warehouse database. The message names that database.
 */
using System;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation.Model;

internal class DatabaseNameUsedByAnotherModelValidationRule : IValidationRule
{
    private readonly IWarehouseStatusChecker _warehouseStatusChecker;

    public DatabaseNameUsedByAnotherModelValidationRule(
        IValidationContext validationContext,
        IWarehouseStatusChecker warehouseStatusChecker)
    {
        _warehouseStatusChecker = warehouseStatusChecker;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.DatabaseNameUsedByAnotherModel;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments((string)ValidationContext.Model.Name.Database);

    public bool? Validate()
    {
        // When the status carries a failure message, the rule returns null, which is neither pass
        // nor fail, and ownership is not judged.
        if (_warehouseStatusChecker.WarehouseStatus.FailureMessage != null)
        {
            return null;
        }

        // A missing ownership status becomes the enum's default value, which passes only if that
        // default is CanOwn.
        return _warehouseStatusChecker.WarehouseStatus.OwnershipStatus.GetValueOrDefault() == WarehouseOwnershipStatus.CanOwn;
    }
}
