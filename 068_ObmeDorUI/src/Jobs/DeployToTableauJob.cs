/*
 * Bootstraps a full Tableau deployment as a tree of child jobs. CreateChildren builds one deploy
 * job per datasource resource and one per workbook resource from the model sub-resource provider.
 * BootstrappedChildren then yields, in order, the SQL user job, the resource mappings job, every
 * datasource job and every workbook job. Until CreateChildren runs, both lists are the empty lists
 * set in the constructor, so only the two fixed jobs are enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Jobs
{
    [InstancePerDependency]
    public class DeployToTableauJob : BootstrappingJob, IDeployToTableauJob
    {
        private readonly CreateTableauSqlUserJob _createTableauSqlUserJob;
        private readonly IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider;
        private readonly IUserResourceService _resourceService;
        private readonly ITableauDatasourcePublisher _tableauDatasourcePublisher;
        private readonly ITableauWorkbookPublisher _tableauWorkbookPublisher;
        private readonly CreateTableauResourceMappingsJob _createTableauResourceMappingsJob;

        public DeployToTableauJob
        (
            CreateTableauSqlUserJob createTableauSqlUserJob,
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IUserResourceService resourceService,
            ITableauDatasourcePublisher tableauDatasourcePublisher,
            ITableauWorkbookPublisher tableauWorkbookPublisher,
            CreateTableauResourceMappingsJob createTableauResourceMappingsJob
        )
        {
            _createTableauSqlUserJob = createTableauSqlUserJob;
            _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            _resourceService = resourceService;
            _tableauDatasourcePublisher = tableauDatasourcePublisher;
            _tableauWorkbookPublisher = tableauWorkbookPublisher;
            _createTableauResourceMappingsJob = createTableauResourceMappingsJob;
            // Starting with empty lists keeps BootstrappedChildren and the public list properties
            // usable before CreateChildren replaces them.
            DeployDatasourceToTableauJobs = new List<IDeployDatasourceToTableauJob>();
            DeployWorkbookToTableauJobs = new List<IDeployWorkbookToTableauJob>();
        }

        public override JobErrorBehavior ErrorBehavior { get; }
        public IReadOnlyList<IDeployDatasourceToTableauJob> DeployDatasourceToTableauJobs { get; private set; }
        public IReadOnlyList<IDeployWorkbookToTableauJob> DeployWorkbookToTableauJobs { get; private set; }

        /// <summary>
        /// As an iterator, this sequence is rebuilt from the current lists on every enumeration, so
        /// it picks up the lists CreateChildren assigns later.
        /// </summary>
        protected override IEnumerable<IJob> BootstrappedChildren
        {
            get
            {
                yield return _createTableauSqlUserJob;
                yield return _createTableauResourceMappingsJob;

                foreach (var job in DeployDatasourceToTableauJobs)
                {
                    yield return job;
                }

                foreach (var job in DeployWorkbookToTableauJobs)
                {
                    yield return job;
                }
            }
        }

        protected override void CreateChildren(ILogger logger)
        {
            // Sorting by name fixes the child order regardless of the provider's order; for
            // datasources named Sales and Accounts, the Accounts job comes first.
            DeployDatasourceToTableauJobs = _modelSubResourcePropertiesProvider
                .TableauDatasources
                .Select(datasource => new DeployDatasourceToTableauJob(datasource, _resourceService, _tableauDatasourcePublisher))
                .OrderBy(job => job.DatasourceName)
                .ToList();

            // Each workbook job gets the provider's full datasource list, read again in the lambda
            // for every workbook. As a result, every workbook job parses all datasources when it
            // publishes, not only the ones its workbook uses.
            DeployWorkbookToTableauJobs = _modelSubResourcePropertiesProvider
                .TableauWorkbooks
                .Select(workbook => new DeployWorkbookToTableauJob(workbook, _modelSubResourcePropertiesProvider.TableauDatasources, _resourceService, _tableauWorkbookPublisher))
                .OrderBy(job => job.WorkbookName)
                .ToList();
        }
    }
}
