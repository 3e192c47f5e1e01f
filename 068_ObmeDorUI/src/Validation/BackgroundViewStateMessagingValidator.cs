/*
 * Runs one background validation pass. It opens a child lifetime scope configured by the
 * background validation module. From that scope it resolves the validator for the model rule set
 * and the validator for the bootstrapped rule set. It then runs both at the same time on the
 * thread pool. A failure to resolve the validators is logged and swallowed, and any other
 * exception reaches the caller.
 */
using System;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Commands;
using Pelvazo.Threading;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.UI.Validation
{
    internal class BackgroundViewStateMessagingValidator<TRulesSet, TBootstrappedRuleSet> : IBackgroundValidation, IBackgroundAction<ValidationRun>
        where TRulesSet : IRuleSet
        where TBootstrappedRuleSet : IBootstrappedValidationRules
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
            // The module's Register callback adds its registrations to this child scope only.
            // Disposing the scope after both validators finish keeps the services they share alive
            // for the whole run.
            using (ILifetimeScope scope = _scope.BeginLifetimeScope(_backgroundValidationModule.Register))
            {
                try
                {
                    ViewStateMessagingValidator<TRulesSet> modelValidatorMessaging = scope.Resolve<ViewStateMessagingValidator<TRulesSet>>();
                    ViewStateMessagingBootstrappedValidator<TBootstrappedRuleSet> bootstrappedValidatorMessaging = scope.Resolve<ViewStateMessagingBootstrappedValidator<TBootstrappedRuleSet>>();

                    // Task.Run unwraps each async Validate call, so WhenAll waits until both
                    // validations really end. If either one faults, the await rethrows after both
                    // have completed.
                    await Task.WhenAll(
                        Task.Run(() => modelValidatorMessaging.Validate(validationRun)),
                        Task.Run(() => bootstrappedValidatorMessaging.Validate(validationRun)))
                            .ConfigureAwait(false);
                }
                catch (Autofac.Core.DependencyResolutionException exception)
                {
                    // Only the resolution failure is logged; the validation run then ends without
                    // sending any progress events.
                    _logger.Error(exception, "Failed to resolve background validation services");
                }
            }
        }
    }
}
