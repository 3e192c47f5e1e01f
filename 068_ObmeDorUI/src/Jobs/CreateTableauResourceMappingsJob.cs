/*
 * Runs as a job whose entire action is calling Initialize on the published Tableau datasource
 * repository. The Autofac InstancePerDependency attribute gives every component that depends on
 * this job its own new instance, so separate parent jobs never share one.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    [InstancePerDependency]
    public class CreateTableauResourceMappingsJob : Job
    {
        private readonly IPublishedTableauDatasourceRepository _publishedTableauDatasourceRepository;

        public CreateTableauResourceMappingsJob(IPublishedTableauDatasourceRepository publishedTableauDatasourceRepository)
        {
            _publishedTableauDatasourceRepository = publishedTableauDatasourceRepository;
        }

        public override JobErrorBehavior ErrorBehavior { get; }

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            _publishedTableauDatasourceRepository.Initialize();
        }
    }
}
