/*
 * Parallel aggregate job that previews several pipeline job groups together with data script jobs.
 * Parallelism is bounded by the setting handed to its base. It stores the groups and scripts as
 * given and declares Fail for itself.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using JobErrorBehavior = ObmeDor.Core.Jobs.JobErrorBehavior;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal class PreviewPipelinesJob : ParallelAggregateJob, IPreviewPipelinesJob
    {
        private readonly IPreviewPipelinesJobDefinitionFactory _previewPipelinesJobDefinitionFactory;

        public PreviewPipelinesJob(
            IReadOnlyList<IPreviewPipelineJobGroup> previewPipelineJobGroups,
            IReadOnlyList<IProcessScriptJob<IDataScript>> processScriptJobs,
            IPreviewPipelinesJobDefinitionFactory previewPipelinesJobDefinitionFactory,
            DegreeOfParallelismSetting degreeOfParallelismSetting)
            : base(degreeOfParallelismSetting)
        {
            _previewPipelinesJobDefinitionFactory = previewPipelinesJobDefinitionFactory;
            PreviewPipelineJobGroups = previewPipelineJobGroups;
            ProcessScriptJobs = processScriptJobs;
        }

        public IReadOnlyList<IPreviewPipelineJobGroup> PreviewPipelineJobGroups { get; }

        public IReadOnlyList<IProcessScriptJob<IDataScript>> ProcessScriptJobs { get; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        /// <summary>
        /// Computed on every read, so each access asks the factory for new definitions.
        /// JobErrorBehavior.Fail is passed down to the child definitions as well.
        /// </summary>
        protected override IEnumerable<IParallelJobDefinition> Children =>
            _previewPipelinesJobDefinitionFactory.CreateJobDefinitions(PreviewPipelineJobGroups, ProcessScriptJobs, JobErrorBehavior.Fail);
    }
}
