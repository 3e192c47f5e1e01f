using System;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation
{
    /// <summary>
    /// Error rule: reports when the warehouse's version is older than the latest one this code
    /// supports (the warehouse needs an upgrade). The counterpart of
    /// <see cref="WarehouseVersionIsTooNewValidationRule"/>.
    /// </summary>
    public class WarehouseVersionIsTooOldValidationRule : IValidationRule
    {
        private readonly IWarehouseStatusChecker _warehouseStatusChecker;

        public WarehouseVersionIsTooOldValidationRule(IValidationContext validationContext,
                                     IWarehouseStatusChecker warehouseStatusChecker)
        {
            _warehouseStatusChecker = warehouseStatusChecker;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.WarehouseNeedsUpgrade;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            var status = _warehouseStatusChecker.WarehouseStatus;
            if (status.FailureMessage != null)
                return null;

            if (status.OwnershipStatus.GetValueOrDefault() != WarehouseOwnershipStatus.CanOwn)
                return null;

            // No current version: not set up yet, which WarehouseIsInitializedValidationRule reports.
            if (status.CurrentVersion is null)
                return null;

            return status.CurrentVersion >= status.LatestVersion;
        }
    }
}
