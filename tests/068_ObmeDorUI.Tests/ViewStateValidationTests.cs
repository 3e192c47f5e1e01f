/*
 * Wires the real ViewStateValidationManager through Autofac with one rule set, then checks that
 * ValidationRunner applies a change and reports background validation progress through
 * IViewStateMessageSender, in order. The single rule fails because its server provider has no
 * model server. The run manager hands out increasing run numbers, and the sender mock turns each
 * event into a string, releasing the wait when the run stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Validation;
using ObmeDor.UI.Validation.ModelServer;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.ClientMessaging;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ViewStateValidationTests
    {
        // A change made through the view's validation runner validates the resource's rule set in the
        // background and messages the view: a start, each failed rule, the end of the run.
        [Fact]
        public void A_change_run_through_the_validation_runner_messages_the_rule_sets_failures_to_the_view()
        {
            var events = new List<string>();
            var finished = new ManualResetEventSlim();
            var sender = new Mock<IViewStateMessageSender>();
            sender.Setup(s => s.SendEvent(It.IsAny<IClientEvent>())).Callback<IClientEvent>(e =>
            {
                // Every event sent is cast to ValidationProgressEvent. An event with no result is
                // the start while IsRunning is true and the end once it is false.
                var progress = (ValidationProgressEvent)e;
                events.Add(progress.Result == null ? (progress.IsRunning ? "start" : "end") : progress.Result.Code.ToString());
                // The end event opens the gate the test waits on, because the run finishes on
                // another thread.
                if (!progress.IsRunning) finished.Set();
            });

            var builder = new AutofacContainerBuilder();
            // Attributed classes from the UI assembly supply the manager and its collaborators,
            // and what they need from outside is registered below as mocks or fixed instances.
            builder.RegisterAttributedClasses(typeof(ViewStateValidationManager).Assembly);
            builder.RegisterResourceRuleSet<NoServerRuleSet>();
            builder.RegisterType<NoServerRuleSet>();
            builder.RegisterModule<ObmeDor.Core.ModellerCoreModule>(); // IValidator<TRuleSet> as the plug-in registers it
            builder.RegisterInstance(new GarmeFen.Core.Settings.New.DegreeOfParallelismSetting(Mock.Of<GarmeFen.Core.Settings.New.ISystemSettingsStore>()));
            builder.RegisterInstance(Mock.Of<IValidationLogPropertiesBuilder>()).As<IValidationLogPropertiesBuilder>();
            builder.RegisterInstance(new RunManager()).As<IValidationRunManager>();
            builder.RegisterInstance(Mock.Of<IBackgroundValidationModule>()).As<IBackgroundValidationModule>();
            builder.RegisterInstance(sender.Object).As<IViewStateMessageSender>();
            builder.RegisterInstance(Mock.Of<IModellerTimedActivityLoggerFactory>(f => f.Create(It.IsAny<IActivity>(), It.IsAny<IActivityTimeProvider>()) == Mock.Of<IDisposable>())).As<IModellerTimedActivityLoggerFactory>();
            builder.RegisterInstance(Mock.Of<IUserProvider>()).As<IUserProvider>();
            builder.RegisterInstance(Mock.Of<IResource>()).As<IResource>();
            builder.RegisterInstance(Logger.None).As<Serilog.ILogger>();
            // The runner uses the manager resolved from the built container, so validation goes
            // through the registered rule set.
            var runner = new ValidationRunner(builder.Build().Resolve<IViewStateValidationManager>(), Logger.None);

            var changed = false;
            // The change has already run when RunAndValidate returns, as the next assert shows,
            // while validation continues in the background.
            runner.RunAndValidate(() => changed = true);

            Assert.True(changed);
            // Ten seconds bounds the wait for the background run; false here means the end event
            // never arrived.
            Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
            // Exactly one failure is messaged, between the start and end events.
            Assert.Equal(new[] { "start", nameof(ModelServerValidationCode.ModelServerNotAvailable), "end" }, events);
        }

        /// <summary>
        /// Each enumeration of Rules builds a fresh context and rule. Its provider returns no model
        /// server, so the rule fails with ModelServerNotAvailable.
        /// </summary>
        private class NoServerRuleSet : IRuleSet
        {
            public IEnumerable<IValidationRule> Rules
            {
                get
                {
                    var context = new ValidationContext();
                    yield return new ModelServerNotAvailableValidationRule(context, Mock.Of<IModelServerProvider>(p => p.ModelServer == Maybe.None<ModelServers.IConfiguredModelServer>()));
                }
            }
        }

        /// <summary>
        /// Each started run gets the next sequence number, starting at 1, and a token that never
        /// cancels; stopping does nothing.
        /// </summary>
        private class RunManager : IValidationRunManager
        {
            private int _sequenceNumber;
            public ValidationRun StartValidationRun() => new ValidationRun(++_sequenceNumber, CancellationToken.None);
            public void StopCurrentRun() { }
        }
    }
}
