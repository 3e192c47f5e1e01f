/*
 * Runs one model-processing job as a child of a bootstrapping job. PerformActionAsync logs the
 * model name and trigger, then passes the base job a child logger tagged with the model name and a
 * fresh process id. CreateChildren builds a nested lifetime scope that the switching module
 * configures for this work item, and resolves the processing job from it. BootstrappedChildren
 * then exposes that single job. ProcessModelResourceJob stays unset until CreateChildren has run.
 */
using System;
using Serilog;
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using Pelvazo.Collections;

namespace ObmeDor.UI.Processing
{
    public class BootstrappingProcessModelResourceJob : BootstrappingJob
    {
        private readonly ILifetimeScope _scope;
        private readonly SwitchingModelProcessingModule _modelProcessingModule;
        private readonly ModelProcessWorkItem _modelProcessWorkItem;
        private readonly ResourceProperties _properties;

        public BootstrappingProcessModelResourceJob(ILifetimeScope scope, SwitchingModelProcessingModule modelProcessingModule,
            ModelProcessWorkItem modelProcessWorkItem, ResourceProperties properties)
        {
            _scope = scope;
            _modelProcessingModule = modelProcessingModule;
            _modelProcessWorkItem = modelProcessWorkItem;
            _properties = properties;
        }

        protected override async System.Threading.Tasks.Task PerformActionAsync(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            logger.Information("Processing model {ModelName} - {Trigger}", _properties.Name.DefaultCultureValue, _modelProcessWorkItem.Trigger);

            // A new Guid on each run gives every log event from one processing run a shared id, so
            // concurrent runs for the same model can be told apart. The false arguments keep both
            // values as scalars instead of destructuring them.
            var subLogger = logger.ForContext("ModelName", _properties.Name.DefaultCultureValue, false)
                .ForContext("ModelProcessId", Guid.NewGuid(), false);

            await base.PerformActionAsync(subLogger, cancellationToken);
        }

        public IProcessModelResourceJob ProcessModelResourceJob { get; private set; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override System.Collections.Generic.IEnumerable<IJob> BootstrappedChildren => ProcessModelResourceJob.ToEnumerable();

        protected override void CreateChildren(ILogger logger)
        {
            // The module registers this work item's services only in the nested scope, so the
            // resolved job gets that work item's setup while the parent scope is left untouched.
            var processModelResourceScope = _scope.BeginAutoDisposingLifetimeScope(c =>
            {
                _modelProcessingModule.Configure(c, _modelProcessWorkItem);
            });

            ProcessModelResourceJob = processModelResourceScope.Resolve<IProcessModelResourceJob>();
        }
    }
}
