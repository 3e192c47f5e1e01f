/*
 * Builds the materialization job for a pipeline whose loader is IFromDataEntryLoader.
 * CreateMaterializeJobs makes a staging-table materialization definition from the pipeline and the
 * setting summary provider. It then hands that definition, the injected materializer and the
 * caller's process options to a MaterializeFromDataEntryLoaderSourceJob.
 */
using Pelvazo.Collections;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDataEntrySourceJobsFactory
    {
        private readonly FromDataEntryLoaderSettingSummaryProvider _fromDataEntryLoaderSettingSummaryProvider;
        private readonly IRepositoryUpdatingDataEntryMaterializer _repositoryUpdatingDataEntryMaterializer;
        
        public FromDataEntrySourceJobsFactory(
            FromDataEntryLoaderSettingSummaryProvider fromDataEntryLoaderSettingSummaryProvider,
            IRepositoryUpdatingDataEntryMaterializer repositoryUpdatingDataEntryMaterializer)
        {
            _fromDataEntryLoaderSettingSummaryProvider = fromDataEntryLoaderSettingSummaryProvider;
            _repositoryUpdatingDataEntryMaterializer = repositoryUpdatingDataEntryMaterializer;
        }

        /// <summary>
        /// Each call makes a new definition and job. The one job is returned through ToEnumerable,
        /// so callers get the same IEnumerable&lt;IMaterializeSourceJob&gt; return type as the
        /// other loader factories here.
        /// </summary>
        public IEnumerable<IMaterializeSourceJob> CreateMaterializeJobs(IPipeline<IFromDataEntryLoader> pipeline, ModelProcessOptions modelProcessOptions)
        {
            var materializationDefinition = new FromDataEntryLoaderStagingTableMaterializationDefinition(pipeline, _fromDataEntryLoaderSettingSummaryProvider);
            
            return new MaterializeFromDataEntryLoaderSourceJob(pipeline, _repositoryUpdatingDataEntryMaterializer, materializationDefinition, modelProcessOptions)
                .ToEnumerable();
        }
    }
}
