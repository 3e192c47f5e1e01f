using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;

namespace ObmeDor.UI.Validation
{
    /// <summary>
    /// Validates the view's resource in the background: each start cancels the view state's current
    /// run and starts a new one (IValidationRunManager, the modeller's resource view state), which
    /// every registered rule set's background validation runs on its own task.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IViewStateValidationManager) })]
    internal class ViewStateValidationManager : IViewStateValidationManager
    {
        private readonly IValidationRunManager _runManager;
        private readonly IEnumerable<IBackgroundValidation> _validations;
        private readonly ILogger _logger;

        public ViewStateValidationManager(IValidationRunManager runManager, IEnumerable<IBackgroundValidation> validations, ILogger logger)
        {
            _runManager = runManager;
            _validations = validations;
            _logger = logger;
        }

        public void Stop() => _runManager.StopCurrentRun();

        public void ValidateInBackground()
        {
            var run = _runManager.StartValidationRun();
            foreach (var validation in _validations)
            {
                Task.Run(() => validation.Run(run))
                    .ContinueWith(t => _logger.Error(t.Exception, "Background validation failed"), TaskContinuationOptions.OnlyOnFaulted);
            }
        }
    }
}
