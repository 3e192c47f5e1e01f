/*
 * Groups the preview and the profiling of a single pipeline into one node whose state provider is
 * an aggregate over the whole loader job group. The caption shows the pipeline's display name. The
 * two children are the preview node followed by the profiling node, both using the same time
 * formatter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class ProfilePipelineJobGroupViewModel : JobGroupViewModel
    {
        private ProfilePipelineLoaderJobGroup _job;
        private readonly ITimeFormatter _timeFormatter;

        public ProfilePipelineJobGroupViewModel(ProfilePipelineLoaderJobGroup job, ITimeFormatter timeFormatter)
            : base(new AggregateJobStateProvider(job), timeFormatter)
        {
            _job = job;
            _timeFormatter = timeFormatter;
        }

        /// <inheritdoc />
        public override string Id
        {
            // Appending the pipeline id keeps the group Ids of different pipelines apart.
            get { return GetType().ToString() + _job.Pipeline.Id; }
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.PreviewAndProfilePipeline; }
        }

        /// <inheritdoc />
        public override IStringFormatArguments CaptionArguments
        {
            // Only the default-culture value of the pipeline's display name is passed as the
            // caption argument.
            get { return new StringFormatArguments(_job.Pipeline.Name.Display.DefaultCultureValue); }
        }

        /// <inheritdoc />
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // Both children are yielded without null checks, preview first.
                yield return new PreviewLoaderJobViewModel(_job.PreviewLoaderJob, _timeFormatter);
                yield return new ProfilePipelineJobViewModel(_job.ProfileLoaderJob, _timeFormatter);
            }
        }
    }
}
