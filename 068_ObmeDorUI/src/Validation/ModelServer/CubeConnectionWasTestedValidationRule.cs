/*
 * Validation rule that passes once the cube server has any recorded connection status, successful
 * or not, and otherwise reports an error with no message arguments.
 */
namespace ObmeDor.UI.Validation.ModelServer
{
    using System;
    using Core.Analytics;
    using Core.DomainModel.Validation;

    /// <summary>
    /// Fails when the cube server has no recorded connection status (as the warehouse's rule does).
    /// </summary>
    internal class CubeConnectionWasTestedValidationRule : IValidationRule
    {
        private readonly ICubeServer _cubeServer;

        public CubeConnectionWasTestedValidationRule(IValidationContext validationContext, ICubeServer cubeServer)
        {
            _cubeServer = cubeServer;
            ValidationContext = validationContext;
        }

        public Enum Code => ModelServerValidationCode.CubeConnectionNotTested;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <summary>
        /// Returns true even for a recorded failure. It never returns null, so this rule is never
        /// skipped.
        /// </summary>
        public bool? Validate() => _cubeServer.LastKnownConnectionStatus != null;
    }
}
