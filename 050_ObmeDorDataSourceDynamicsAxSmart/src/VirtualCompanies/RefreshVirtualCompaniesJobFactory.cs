/*
 * Builds a RefreshVirtualCompaniesJob for a list of pipeline ids. Each id is resolved against the
 * read-only model, and each pipeline found is wrapped in a ReconfigurePipelineJob that shares the
 * data source, the virtual companies refresher and the lookups importer. The schema job factory
 * supplies a job that fails on refresh errors, and both are paired with the single injected
 * RefreshTableCollectionsJob.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
    /// <summary>
    /// Registered per dependency, so each consumer gets its own factory; the table-collections job
    /// it holds is whatever the container supplied to that factory.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IRefreshPipelinesJobFactory<RefreshVirtualCompaniesJob>) })]
    public class RefreshVirtualCompaniesJobFactory : IRefreshPipelinesJobFactory<RefreshVirtualCompaniesJob>
    {
        private readonly RefreshTableCollectionsJob _refreshTableCollectionsJob;
        private readonly IRefreshPipelinesSchemasJobFactory _refreshPipelinesSourceSchemaJobFactory;
        private readonly IReadOnlyModel _model;
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDynamicsAxVirtualCompaniesRefresher _virtualCompaniesRefresher;
        private readonly ISourceLookupsImporter _sourceLookupsImporter;

        public RefreshVirtualCompaniesJobFactory(
            RefreshTableCollectionsJob refreshTableCollectionsJob,
            IRefreshPipelinesSchemasJobFactory refreshPipelinesSourceSchemaJobFactory,
            IReadOnlyModel model,
            IConfiguredDataSource dataSource,
            IDynamicsAxVirtualCompaniesRefresher virtualCompaniesRefresher,
            ISourceLookupsImporter sourceLookupsImporter)
        {
            _refreshTableCollectionsJob = refreshTableCollectionsJob;
            _refreshPipelinesSourceSchemaJobFactory = refreshPipelinesSourceSchemaJobFactory;
            _model = model;
            _dataSource = dataSource;
            _virtualCompaniesRefresher = virtualCompaniesRefresher;
            _sourceLookupsImporter = sourceLookupsImporter;
        }

        public RefreshVirtualCompaniesJob CreateJob(
            IReadOnlyList<DomainObjectId> pipelineIds,
            bool refreshAll)
        {
            // Ids with no pipeline in AllPipelines are dropped, duplicate ids give duplicate jobs,
            // and each id scans the pipelines in turn. For ids [A, B, A] where B is unknown, two
            // jobs are built, both for A.
            var reconfigurePipelinesJobs = from id in pipelineIds
                                           let pipeline = _model.AllPipelines
                                               .FirstOrDefault(p => p.Id == id)
                                           where pipeline != null
                                           select new ReconfigurePipelineJob(pipeline, _dataSource, _virtualCompaniesRefresher, _sourceLookupsImporter);

            // The schema job still receives every id and refreshAll unfiltered. ToList runs the
            // query here, so the reconfigure list is fixed when the job is created. Every job this
            // factory instance returns shares the same table-collections job instance.
            return new RefreshVirtualCompaniesJob(
                    _refreshTableCollectionsJob,
                    _refreshPipelinesSourceSchemaJobFactory.CreateJobToFailOnRefreshError(pipelineIds, refreshAll),
                    new ReconfigurePipelinesJob(reconfigurePipelinesJobs.ToList()));
        }
    }
}
