/*
 * Validation rule that reports an error when the storage limit enforcer says the breaching-process
 * limit is exceeded. Validate returns false in that case and true otherwise, never null. The
 * message arguments carry the enforcer's limit value.
 */
using System;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation.Model
{
    class WarehouseStorageLimitValidationRule : IValidationRule
    {
        IWarehouseStorageLimitEnforcer enforcer;

        public WarehouseStorageLimitValidationRule(IValidationContext validationContext, IWarehouseStorageLimitEnforcer warehouseStorageLimitEnforcer)
        {
            this.enforcer          = warehouseStorageLimitEnforcer;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.WarehouseStorageLimitExceeded;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        /// <summary>
        /// Built anew on every read, taking the enforcer's BreachingProcessesLimit at that moment.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(enforcer.BreachingProcessesLimit);

        public Boolean? Validate() => !enforcer.BreachingProcessesLimitExceeded();
    }
}
