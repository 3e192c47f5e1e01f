/*
 * Validation rule that reports an error when the configured warehouse server's last connection
 * attempt did not succeed.
 */
namespace ObmeDor.UI.Validation.ModelServer
{
    using System;
    using Core.DomainModel.Validation;
    using ModelServers;

    /// <summary>
    /// Fails when the warehouse server's last connection attempt failed. Skipped (null) while the
    /// connection was never tested: WarehouseConnectionWasTestedValidationRule reports that.
    /// </summary>
    internal class WarehouseConnectionWasSuccessfulValidationRule : IValidationRule
    {
        private readonly IConfiguredWarehouseServer _warehouseServer;

        public WarehouseConnectionWasSuccessfulValidationRule(
            IValidationContext validationContext,
            IConfiguredWarehouseServer warehouseServer)
        {
            _warehouseServer = warehouseServer;
            ValidationContext = validationContext;
        }

        public Enum Code => ModelServerValidationCode.WarehouseConnectionFailed;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <summary>
        /// There are three outcomes: null while no status is recorded, otherwise the success flag.
        /// For example, a recorded failed attempt yields false and so raises
        /// WarehouseConnectionFailed.
        /// </summary>
        public bool? Validate()
            => _warehouseServer.LastKnownConnectionStatus == null
                ? null
                : _warehouseServer.WasLastConnectionAttemptSuccessful;
    }
}
