/*
 * Represents the processing of one pipeline as a group node. Its children always come in the same
 * order: one read-from-source node when at least one source job exists, then one node per
 * materialize step, then the materialize-result node when that job exists. The caption uses the
 * pipeline's display name in the default culture. Messages only carries the publish loader job's
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using ITimeFormatter = Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class ProcessPipelineJobGroupViewModel : JobGroupViewModel
    {
        private ProcessPipelineJobGroup _processPipelineJobGroup;
        private readonly ITimeFormatter _timeFormatter;

        /// <summary>
        /// A null pipeline id adds nothing to the concatenation, which leaves the bare type name as
        /// the Id.
        /// </summary>
        public override string Id => GetType() + _processPipelineJobGroup.Pipeline.Id?.ToString();

        public override Enum Code => ProcessModelJobCode.ProcessPipeline;

        public override IStringFormatArguments CaptionArguments =>
            new StringFormatArguments(_processPipelineJobGroup.Pipeline.Name.Display.DefaultCultureValue);

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => GetChildJobs();

        private IEnumerable<IJobViewModelTreeNode> GetChildJobs()
        {
            if(_processPipelineJobGroup.MaterializeSourceJobGroup.MaterializeSourceJobs.Any())
            {
                // The whole source group becomes a single node, and that node decides whether to
                // flatten one source job into itself or to list each source job.
                yield return new ReadFromSourceJobViewModel(_processPipelineJobGroup.MaterializeSourceJobGroup, _processPipelineJobGroup.Pipeline, _timeFormatter);
            }

            foreach(var materializeStepJob in _processPipelineJobGroup.MaterializeStepJobs)
            {
                yield return new MaterializeStepJobViewModel(materializeStepJob, _timeFormatter);
            }

            if(_processPipelineJobGroup.MaterializeResultJob != null)
            {
                yield return new MaterializeResultJobViewModel(_processPipelineJobGroup.MaterializeResultJob, _timeFormatter);
            }
        }

        /// <summary>
        /// An exception node appears only when both the publish loader job and its exception exist;
        /// otherwise the sequence is empty.
        /// </summary>
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => _processPipelineJobGroup
            .MaterializeSourceJobGroup.PublishLoaderJob.SelectMaybe(j => j.Exception.Maybe())
            .Select(e => new JobExceptionViewModel(e, Id));
    }
}
