/*
 * Three validation rules that test live server state. The two connection rules store the
 * ActionResult of their test in Validate, and MessageArguments reads that stored result's message,
 * so MessageArguments is meant to be read after Validate has run. The cube initialization rule
 * opens a command executor for each validation and reports three outcomes: true or false from the
 * cube's created state, or null when the cube is not online.
 */
using System.Threading;
using Pelvazo.Exceptions;
using ObmeDor.CubeClient;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.ModelWizard.Validation
{
    class CanConnectToCubeServerValidationRule : IValidationRule
    {
        IConfiguredCubeServer _cubeServer;
        Core.Actions.ActionResult _result;

        public CanConnectToCubeServerValidationRule(
	        IValidationContext validationContext, IConfiguredCubeServer cubeServer
        )
        {
            _cubeServer = cubeServer;
            ValidationContext = validationContext;
        }

        public System.Enum Code => WizardValidationCode.UnableToConnectToCubeServer;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments =>
	        new StringFormatArguments(_result.Message);

        public bool? Validate()
        {
            // The stored result feeds MessageArguments, so the error message reflects the most
            // recent test.
            _result = _cubeServer.TestCubeConnection();
            return _result.WasSuccessful;
        }
    }


    class CanConnectToWarehouseValidationRule : IValidationRule
    {
        IConfiguredWarehouseServer _warehouseServer;
        Core.Actions.ActionResult _result;

        public CanConnectToWarehouseValidationRule(
	        IValidationContext validationContext,
	        IConfiguredWarehouseServer warehouseServer
        )
        {
            _warehouseServer = warehouseServer;
            ValidationContext = validationContext;
        }

        public System.Enum Code => WizardValidationCode.UnableToConnectToWarehouse;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments =>
	        new StringFormatArguments(_result.Message);

        public bool? Validate()
        {
            // CancellationToken.None means the warehouse test cannot be cancelled through this
            // rule.
            _result = _warehouseServer.
                TestWarehouseConnection(CancellationToken.None);
            return _result.WasSuccessful;
        }
    }


    class CubeIsInitializedValidationRule : IValidationRule
    {
        readonly ICubeConnectionProvider _cubeConnectionProvider;
        
        public CubeIsInitializedValidationRule(
	        IValidationContext validationContext,
	        ICubeConnectionProvider cubeConnectionProvider
        )
        {
	        _cubeConnectionProvider = cubeConnectionProvider;
            ValidationContext = validationContext;
        }

        public virtual System.Enum Code => WizardValidationCode.CubeNeedsInitialization;

        public virtual IValidationContext ValidationContext { get; }

        public virtual Severity Severity => Severity.Error;
        /// <summary>
        /// The initialization error carries no format arguments.
        /// </summary>
        public virtual IStringFormatArguments MessageArguments =>
	        new StringFormatArguments();

        /// <summary>
        /// When the cube is online, the result is whatever IsCreated returns; any other status
        /// gives null, which is neither a pass nor a fail.
        /// </summary>
        public virtual bool? Validate()
        {
            // The executor is disposed after the check, including when the check throws.
            using (var commandExecutor = _cubeConnectionProvider.
                CreateCommandExecutor(ValidationContext.Model))
            {
                try
                {
                    return commandExecutor.CheckCubeStatus() == CubeStatus.Online
                            ? commandExecutor.IsCreated()
                            : null;
                }
				catch (System.Exception e)
				{
					// Exceptions that AlwaysThrow flags are rethrown, and every other failure is
					// reported as false, meaning the cube is treated as not initialized.
					if (e.AlwaysThrow())
						throw;
					return false;
				}
            }
        }
    }
}
