/*
 * Copies the LastKnownCollation stored in the solution's model resource data onto the model,
 * synchronously, and returns an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper.Solution;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class InitializeModelCollationFromSolutionJob : InitializeModelCollationJob
    {
        private readonly IModel _model;
        private readonly ISolutionModelResources _solutionModelResources;

        public InitializeModelCollationFromSolutionJob(IModel model, ISolutionModelResources solutionModelResources)
        {
            _model = model;
            _solutionModelResources = solutionModelResources;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.AlwaysContinue;

        protected override Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // Unlike the data-source job there is no null check, so a null stored collation
            // overwrites the model's value with null.
            _model.LastKnownCollation = _solutionModelResources.ModelResource.Data.LastKnownCollation;
            return Task.CompletedTask;
        }
    }
}
