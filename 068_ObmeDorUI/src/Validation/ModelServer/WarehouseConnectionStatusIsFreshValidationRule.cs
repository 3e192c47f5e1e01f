namespace ObmeDor.UI.Validation.ModelServer
{
    using System;
    using Core.DomainModel.Validation;
    using ModelServers;

    /// <summary>
    /// Warns when the warehouse server's last connection test result is no longer fresh. Skipped
    /// (null) while the connection was never tested: the was-tested rule reports that.
    /// </summary>
    internal class WarehouseConnectionStatusIsFreshValidationRule : IValidationRule
    {
        private readonly IConfiguredWarehouseServer _warehouseServer;

        public WarehouseConnectionStatusIsFreshValidationRule(
            IValidationContext validationContext,
            IConfiguredWarehouseServer warehouseServer)
        {
            _warehouseServer = warehouseServer;
            ValidationContext = validationContext;
        }

        public Enum Code => ModelServerValidationCode.WarehouseConnectionStatusStale;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
            => _warehouseServer.LastKnownConnectionStatus == null
                ? null
                : _warehouseServer.IsConnectionStatusFresh;
    }
}
