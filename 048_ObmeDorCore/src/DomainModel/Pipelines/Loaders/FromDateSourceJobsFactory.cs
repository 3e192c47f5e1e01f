/*
 * Builds the materialization job for a pipeline whose loader is IFromDateSettingsLoader. Unlike
 * the sibling factories, it fixes the ProcessOptions and the ISourceLoadRepository at construction
 * instead of taking them per call, so every job one instance creates shares them. Each call still
 * makes a new staging-table definition from the pipeline and the setting summary provider.
 */
using Pelvazo.Collections;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDateSourceJobsFactory
    {
        private readonly ISourceLoadRepository _sourceLoadRepository;

        /// <summary>
        /// Held for the factory's lifetime, so all jobs from one instance use the same process
        /// options. Jobs that need different options need a different factory instance.
        /// </summary>
        private readonly ProcessOptions _processOptions;

        private readonly FromDateSettingsLoaderSettingSummaryProvider _fromDateSettingsLoaderSettingSummaryProvider;

        private readonly IRepositoryUpdatingDateSettingsMaterializer _repositoryUpdatingDateSettingsMaterializer;
        
        public FromDateSourceJobsFactory(
            ISourceLoadRepository sourceLoadRepository,
            ProcessOptions processOptions,
            FromDateSettingsLoaderSettingSummaryProvider fromDateSettingsLoaderSettingSummaryProvider,
            IRepositoryUpdatingDateSettingsMaterializer repositoryUpdatingDateSettingsMaterializer)
        {
            _sourceLoadRepository = sourceLoadRepository;
            _processOptions = processOptions;
            _fromDateSettingsLoaderSettingSummaryProvider = fromDateSettingsLoaderSettingSummaryProvider;
            _repositoryUpdatingDateSettingsMaterializer = repositoryUpdatingDateSettingsMaterializer;
        }

        /// <summary>
        /// Takes only the pipeline. The single job is returned through ToEnumerable.
        /// </summary>
        public IEnumerable<IMaterializeSourceJob> CreateMaterializeJobs(IPipeline<IFromDateSettingsLoader> pipeline)
        {
            var materializationDefinition = new FromDateSettingsLoaderStagingTableMaterializationDefinition(pipeline, _fromDateSettingsLoaderSettingSummaryProvider);
            return new MaterializeFromDateSettingsLoaderSourceJob(
                    pipeline, _repositoryUpdatingDateSettingsMaterializer, _processOptions,
                    _sourceLoadRepository, materializationDefinition)
                .ToEnumerable();
        }
    }
}
