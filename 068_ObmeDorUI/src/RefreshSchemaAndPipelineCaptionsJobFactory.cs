/*
 * Builds a RefreshSchemaJob for a given set of pipeline Ids out of three parts: a schema-refresh
 * job, a save job limited to those pipelines, and a job that reloads names and descriptions. For
 * the third part it keeps only the pipelines whose loader reads from a data source table.
 */
using Pelvazo.Attributes;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;

namespace ObmeDor.UI. Jobs
{
    public class RefreshSchemaAndPipelineCaptionsJobFactory: IRefreshSchemaJobFactory
    {
        [NotNull]
        private readonly IRefreshPipelinesJobFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob>
            _refreshPipelinesSchemasJobFactory;

        [NotNull] 
        private readonly IReadOnlyModel _model;

        [NotNull] 
        private readonly ISavePipelinesJobFactory _savePipelinesJobFactory;

        [NotNull]
        private readonly ISourceTableDescriptionsProvider _sourceTableDescriptionsProvider;

        public RefreshSchemaAndPipelineCaptionsJobFactory([NotNull] IRefreshPipelinesJobFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> refreshPipelinesSchemasJobFactory, 
            [NotNull] IReadOnlyModel model, 
            [NotNull] ISavePipelinesJobFactory savePipelinesJobFactory, 
            [NotNull] ISourceTableDescriptionsProvider sourceTableDescriptionsProvider)
        {
            _refreshPipelinesSchemasJobFactory = refreshPipelinesSchemasJobFactory;
            _model = model;
            _savePipelinesJobFactory = savePipelinesJobFactory;
            _sourceTableDescriptionsProvider = sourceTableDescriptionsProvider;
        }

        /// <summary>
        /// Example: Ids [A, B] where B uses a query loader give a refresh job and a save job
        /// covering A and B, and a reload job covering only A.
        /// </summary>
        public RefreshSchemaJob CreateRefreshSchemaJob(IReadOnlyList<DomainObjectId> pipelineIds)
        {
            // The second argument is passed as true.
            var refreshPipelinesSchemasJob = _refreshPipelinesSchemasJobFactory.CreateJob(pipelineIds, true);
            var savePipelinesJob =
                _savePipelinesJobFactory.CreateJob(
                    new IModifiedPipelinesProvider[] { new SpecificModifiedPipelinesProvider(pipelineIds, _model) });
            // ToList evaluates the filter now, so the reload job gets the pipelines present in the
            // model when this factory method runs; Contains does a linear scan of pipelineIds for
            // each model pipeline.
            var reloadPipelinesNameAndDescriptionJob = new ReloadPipelinesNameAndDescriptionJob(
                _model.AllPipelines.Where(p => pipelineIds.Contains(p.Id))
                    .Where(p => IsFromDataSourceTableLoader(p.Loader)).Select(p => new Pipeline<IFromDataSourceTableLoader>(p))
                    .ToList(), _sourceTableDescriptionsProvider);
            
            return new RefreshSchemaJob(refreshPipelinesSchemasJob, savePipelinesJob,
                reloadPipelinesNameAndDescriptionJob);
        }

        /// <summary>
        /// Only the data-source-table branch of Match returns true; the other five loader kinds
        /// return false.
        /// </summary>
        private static bool IsFromDataSourceTableLoader([NotNull] ILoader loader) =>
            loader.Match(dataSourceTableLoader => true, dataSourceQueryLoader => false, dateSettingsLoader => false,
                dataEntryLoader => false, pipelineLoader => false, warehouseQueryLoader => false);
    }
}
