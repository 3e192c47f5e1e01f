/*
 * Builds the root node for a schema refresh in three steps: refresh the pipelines' schemas,
 * optionally reload pipeline names and descriptions, then save the pipelines. Only the middle step
 * may be left out; the first and last are yielded without a null check.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Models.Jobs.Solution;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    public class RefreshSchemaJobViewModel : JobViewModelTreeNode, IJobViewModelTreeRootNode
    {
        private RefreshSchemaJob _job;
        private ITimeFormatter _timeFormatter;

        public RefreshSchemaJobViewModel(RefreshSchemaJob job, ITimeFormatter timeFormatter)
            : base(new JobStateProvider(job))
        {
            _job = job;
            _timeFormatter = timeFormatter;
        }

        /// <inheritdoc />
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                yield return new RefreshPipelinesSchemasJobViewModel(_job.RefreshPipelinesSchemasJob, _timeFormatter);

                // When this job is null the node is skipped, leaving two children.
                if (_job.ReloadPipelinesNameAndDescriptionJob != null)
                {
                    yield return new ReloadPipelinesNameAndDescriptionJobViewModel(_job.ReloadPipelinesNameAndDescriptionJob, _timeFormatter);
                }

                yield return new SavePipelinesJobViewModel(_job.SavePipelinesJob, _timeFormatter);
            }
        }
    }
}
