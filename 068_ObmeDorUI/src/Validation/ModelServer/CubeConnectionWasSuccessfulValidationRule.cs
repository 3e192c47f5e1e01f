namespace ObmeDor.UI.Validation.ModelServer
{
    using System;
    using Core.Analytics;
    using Core.DomainModel.Validation;

    /// <summary>
    /// Fails when the cube server's last connection attempt failed; skipped (null) while it was never
    /// tested (CubeConnectionWasTestedValidationRule reports that).
    /// </summary>
    internal class CubeConnectionWasSuccessfulValidationRule : IValidationRule
    {
        private readonly ICubeServer _cubeServer;

        public CubeConnectionWasSuccessfulValidationRule(IValidationContext validationContext, ICubeServer cubeServer)
        {
            _cubeServer = cubeServer;
            ValidationContext = validationContext;
        }

        public Enum Code => ModelServerValidationCode.CubeConnectionFailed;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate() => _cubeServer.LastKnownConnectionStatus?.WasSuccessful;
    }
}
