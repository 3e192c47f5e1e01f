/*
 * Requires that the warehouse server's connection has been tested at least once, and reports an
 * error with no message arguments otherwise.
 */
namespace ObmeDor.UI.Validation.ModelServer
{
    using System;
    using Core.DomainModel.Validation;
    using ModelServers;

    internal class WarehouseConnectionWasTestedValidationRule : IValidationRule
    {
        private readonly IConfiguredWarehouseServer _warehouseServer;

        public WarehouseConnectionWasTestedValidationRule(
            IValidationContext validationContext,
            IConfiguredWarehouseServer warehouseServer)
        {
            _warehouseServer = warehouseServer;
            ValidationContext = validationContext;
        }

        public Enum Code
        {
            get { return ModelServerValidationCode.WarehouseConnectionNotTested; }
        }

        public IValidationContext ValidationContext { get; }

        public Severity Severity
        {
            get { return Severity.Error; }
        }

        public IStringFormatArguments MessageArguments
        {
            get
            {
                // The message for this rule takes no format arguments.
                return new StringFormatArguments();
            }
        }

        /// <summary>
        /// The rule passes as soon as any last known connection status has been recorded, whatever
        /// that status is, and it never returns null.
        /// </summary>
        public bool? Validate()
        {
            return _warehouseServer.LastKnownConnectionStatus != null;
        }
    }
}
