/*
 * Deploys one Tableau datasource resource: it reads the resource's blob, parses it with
 * TableauDatasource.FromBytes, and hands a successful parse to the datasource publisher. A parse
 * failure does not throw; it sets CouldNotParseDatasource and completes, and IsInError reports
 * that flag to the job base class.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Tableau;

namespace ObmeDor.UI.Jobs
{
    public class DeployDatasourceToTableauJob : AsyncJob, IDeployDatasourceToTableauJob
    {
        private readonly ResourceProperties _tableauDatasourceResourceProperties;
        private readonly IUserResourceService _resourceService;
        private readonly ITableauDatasourcePublisher _tableauDatasourcePublisher;

        public DeployDatasourceToTableauJob(ResourceProperties tableauDatasource, IUserResourceService resourceService, ITableauDatasourcePublisher tableauDatasourcePublisher)
        {
            _tableauDatasourceResourceProperties = tableauDatasource;
            _resourceService = resourceService;
            _tableauDatasourcePublisher = tableauDatasourcePublisher;
        }

        public override JobErrorBehavior ErrorBehavior { get; }

        protected override Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // The blob is loaded by resource Id, while the parser receives the plain name string;
            // the publisher below gets the name object itself.
            var datasource = TableauDatasource.FromBytes(_resourceService.GetForRead<Blob>(_tableauDatasourceResourceProperties.Id).BinaryData, _tableauDatasourceResourceProperties.Name.Value);

            return datasource.Match
            (
                info => _tableauDatasourcePublisher.Publish(_tableauDatasourceResourceProperties.Name, info, cancellationToken),
                () =>
                {
                    // Completing normally after setting this flag means the job ends without an
                    // exception but is still reported in error through IsInError.
                    CouldNotParseDatasource = true;
                    return Task.CompletedTask;
                }
            );
        }

        protected override bool IsInError => CouldNotParseDatasource;
        public bool CouldNotParseDatasource { get; private set; }
        public string DatasourceName => _tableauDatasourceResourceProperties.Name.Value;
    }
}
