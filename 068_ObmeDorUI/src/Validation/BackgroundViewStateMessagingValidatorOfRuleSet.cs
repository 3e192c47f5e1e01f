using System.Threading.Tasks;
using Serilog;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Validation
{
    /// <summary>
    /// Runs one rule set's validation in a child scope that the resource's background validation
    /// module configures (a copy of the resource), so the run never touches the instance being
    /// edited; what RegisterResourceRuleSet registers for a rule set.
    /// </summary>
    internal class BackgroundViewStateMessagingValidator<TRuleSet> : IBackgroundValidation
        where TRuleSet : IRuleSet
    {
        private readonly ILifetimeScope _scope;
        private readonly IBackgroundValidationModule _backgroundValidationModule;
        private readonly ILogger _logger;

        public BackgroundViewStateMessagingValidator(ILifetimeScope scope, IBackgroundValidationModule validationModule, ILogger logger)
        {
            _scope = scope;
            _backgroundValidationModule = validationModule;
            _logger = logger;
        }

        public async Task Run(ValidationRun validationRun)
        {
            using (ILifetimeScope scope = _scope.BeginLifetimeScope(_backgroundValidationModule.Register))
            {
                try
                {
                    await scope.Resolve<ViewStateMessagingValidator<TRuleSet>>().Validate(validationRun).ConfigureAwait(false);
                }
                catch (Autofac.Core.DependencyResolutionException exception)
                {
                    _logger.Error(exception, "Failed to resolve background validation services");
                }
            }
        }
    }
}
