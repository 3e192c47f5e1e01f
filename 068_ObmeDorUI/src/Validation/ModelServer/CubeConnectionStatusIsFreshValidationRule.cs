namespace ObmeDor.UI.Validation.ModelServer
{
    using System;
    using Core.Analytics;
    using Core.DomainModel.Validation;

    /// <summary>
    /// Warns when the cube server's last connection test result is no longer fresh; skipped (null)
    /// while it was never tested.
    /// </summary>
    internal class CubeConnectionStatusIsFreshValidationRule : IValidationRule
    {
        private readonly ICubeServer _cubeServer;

        public CubeConnectionStatusIsFreshValidationRule(IValidationContext validationContext, ICubeServer cubeServer)
        {
            _cubeServer = cubeServer;
            ValidationContext = validationContext;
        }

        public Enum Code => ModelServerValidationCode.CubeConnectionStatusStale;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
            => _cubeServer.LastKnownConnectionStatus == null ? null : _cubeServer.IsConnectionStatusFresh;
    }
}
