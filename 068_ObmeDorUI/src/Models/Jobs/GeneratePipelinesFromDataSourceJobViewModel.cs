/*
 * Root node for generating pipelines from a data source. Its state comes from the root job through
 * a JobStateProvider, its children follow the job's steps in order, and its messages are the
 * data-source validation errors. The test-connection, save-data-source and add-pipelines nodes are
 * listed every time. The three processing steps appear only when the process-added-pipelines job
 * is non-null, each as either a real node or a placeholder. The analytics and save steps appear
 * only when their jobs are non-null.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

internal class GeneratePipelinesFromDataSourceJobViewModel(IGeneratePipelinesFromDataSourceJob job, ITimeFormatter timeFormatter, IValidationMessageProvider validationMessageProvider) : JobViewModelTreeNode(new JobStateProvider(job)), IJobViewModelTreeRootNode
{
    public override IEnumerable<IJobViewModelTreeNode> ChildJobs
    {
        get
        {
            // These three nodes are yielded without null checks, so the root job must supply all
            // three.
            yield return new TestDataSourceConnectionJobViewModel(job.TestDataSourceConnectionJob, timeFormatter);
            yield return new SaveDataSourceResourceJobViewModel(job.SaveDataSourceResourceJob, timeFormatter);
            yield return new AddPipelinesJobViewModel(job.AddPipelinesJob, timeFormatter);
            // With no process job, none of the three processing steps is listed, not even as
            // placeholders.
            if (job.ProcessAddedPipelinesJob is not null)
            {
                // Each processing step falls back to a placeholder built from the process job, so
                // this part of the tree always holds three entries, whether or not each step's own
                // job is set.
                if (job.ProcessAddedPipelinesJob.ValidatingProfilePipelineLoadersJob is not null)
                {
                    yield return new ValidatingProfileJobViewModel(job.ProcessAddedPipelinesJob.ValidatingProfilePipelineLoadersJob, timeFormatter, new ValidationMessageProvider());
                }
                else
                {
                    yield return new ValidatingProfileJobPlaceholderViewModel(job.ProcessAddedPipelinesJob);
                }

                if (job.ProcessAddedPipelinesJob.ConfigurePipelinesFromSourceJob is not null)
                {
                    yield return new ConfigurePipelinesFromSourceJobViewModel(job.ProcessAddedPipelinesJob.ConfigurePipelinesFromSourceJob, timeFormatter);
                }
                else
                {
                    yield return new ConfigurePipelinesFromSourceJobPlaceholderViewModel(job.ProcessAddedPipelinesJob);
                }

                if (job.ProcessAddedPipelinesJob.ConfigurePipelinesFromDataJob is not null)
                {
                    yield return new ConfigurePipelinesFromDataJobViewModel(job.ProcessAddedPipelinesJob.ConfigurePipelinesFromDataJob, timeFormatter);
                }
                else
                {
                    yield return new ConfigurePipelinesFromDataJobPlaceholderViewModel(job.ProcessAddedPipelinesJob);
                }
            }

            // Unlike the processing steps, analytics and save have no placeholders and are simply
            // left out while their job is null.
            if (job.PopulateAnalyticsJob is not null)
            {
                yield return new PopulateAnalyticsJobViewModel(job.PopulateAnalyticsJob, timeFormatter);
            }

            if (job.SavePipelinesJob is not null)
            {
                yield return new SavePipelinesJobViewModel(job.SavePipelinesJob, timeFormatter);
            }
        }
    }

    /// <summary>
    /// Each validation error becomes an error message. Its Id is the full type name, then
    /// ValidationErrors, then the error's position, so the second error ends in ValidationErrors1.
    /// The text comes from the message provider.
    /// </summary>
    public override IEnumerable<IJobMessageViewModelTreeNode> Messages => job.ValidateDataSourceJob.Errors.Select((error, pos) => new JobMessageViewModel(GetType()?.ToString() + "ValidationErrors" + pos, new JobMessage(JobMessageType.Error, validationMessageProvider.GetMessage(error))));
}
