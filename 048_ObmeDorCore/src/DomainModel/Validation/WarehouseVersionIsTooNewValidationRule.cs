/*
 * Checks the warehouse's current version against the latest version, using the status held by the
 * status checker, and reports the result at error level. Validate returns null when that status
 * carries a failure message, cannot be owned or has no current version.
 */
using System;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Warehouse;


namespace ObmeDor.Core.DomainModel.Validation
{
    public class WarehouseVersionIsTooNewValidationRule : IValidationRule
    {      
        private IWarehouseStatusChecker _warehouseStatusChecker;


        public WarehouseVersionIsTooNewValidationRule(IValidationContext validationContext,
                                     IWarehouseStatusChecker warehouseStatusChecker)
        {
            _warehouseStatusChecker = warehouseStatusChecker;
            this.ValidationContext = validationContext;
        }

        public Enum Code { get {
            return ValidationCode.WarehouseTooNew;
        } }
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;


        public IStringFormatArguments MessageArguments => new StringFormatArguments();


        public bool? Validate()
        {
            if (_warehouseStatusChecker.WarehouseStatus.FailureMessage != null)
                return null;

            // A null ownership status becomes the enum's default value, so it gets past this check
            // only if that default is CanOwn.
            if (_warehouseStatusChecker.WarehouseStatus.OwnershipStatus.GetValueOrDefault() != WarehouseOwnershipStatus.CanOwn)
                return null;

            var currentVersion = _warehouseStatusChecker.WarehouseStatus.CurrentVersion;

            if (currentVersion is null)
                return null;

            // Gives false when the warehouse is newer than the latest version, e.g. latest 3 with
            // current 4. Equal versions give true.
            return _warehouseStatusChecker.WarehouseStatus.LatestVersion >= currentVersion;
        }
    }
}
