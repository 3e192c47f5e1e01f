/*
 * Presents one pipeline's processing job group as a node in the job view-model tree. Its own state
 * comes from an AggregateJobStateProvider built over the whole group. Its children are built again
 * on every enumeration of ChildJobs, in a fixed order: the source read node, then one node per
 * step materialization, then the result materialization. The message providers and time formatter
 * are only passed through to those children, and PipelineId is whatever optional id the caller
 * supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class ProcessPipelineJobGroupViewModel : JobGroupViewModel, IPipelineJobViewModel
    {
        private readonly ProcessPipelineJobGroup _processPipelineJobGroup;
        private readonly IFromDataSourceMaterializationJobMessageViewModelsProvider _fromDataSourceMaterializationJobMessageViewModelsProvider;
        private readonly ISourceMaterializationJobMessageViewModelsProvider _sourceMaterializationJobMessageViewModelsProvider;
        private readonly Guid? _pipelineId;

        private readonly ITimeFormatter _timeFormatter;

        public ProcessPipelineJobGroupViewModel(ProcessPipelineJobGroup job, ITimeFormatter timeFormatter, IFromDataSourceMaterializationJobMessageViewModelsProvider fromDataSourceMaterializationJobMessageViewModelsProvider, ISourceMaterializationJobMessageViewModelsProvider sourceMaterializationJobMessageViewModelsProvider, Guid? pipelineId)
            : base(new AggregateJobStateProvider(job), timeFormatter)
        {
            _processPipelineJobGroup = job;
            _fromDataSourceMaterializationJobMessageViewModelsProvider = fromDataSourceMaterializationJobMessageViewModelsProvider;
            _sourceMaterializationJobMessageViewModelsProvider = sourceMaterializationJobMessageViewModelsProvider;
            _pipelineId = pipelineId;
            _timeFormatter = timeFormatter;
        }

        /// <summary>
        /// Type name plus pipeline id; when Pipeline.Id is null, the `?.ToString()` gives null,
        /// which concatenation treats as empty, so the Id is just the type name.
        /// </summary>
        public override string Id => GetType() + _processPipelineJobGroup.Pipeline.Id?.ToString();

        public Guid? PipelineId => _pipelineId;

        public override Enum Code => ProcessModelJobCode.ProcessPipeline;

        /// <summary>
        /// The caption shows the default-culture value of the pipeline's display name, whatever
        /// culture the UI uses.
        /// </summary>
        public override IStringFormatArguments CaptionArguments => new StringFormatArguments(_processPipelineJobGroup.Pipeline.Name.Display.DefaultCultureValue);

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // The read node is added only when the source group has at least one
                // materialize-source job, so a pipeline with nothing to read shows no empty node.
                if (_processPipelineJobGroup.MaterializeSourceJobGroup.MaterializeSourceJobs.Any())
                    yield return new ReadFromSourceJobViewModel(_processPipelineJobGroup.MaterializeSourceJobGroup, _processPipelineJobGroup.Pipeline, _fromDataSourceMaterializationJobMessageViewModelsProvider, _sourceMaterializationJobMessageViewModelsProvider, _timeFormatter);

                // Step nodes follow the group's own MaterializeStepJobs order.
                foreach (var materializeStepJob in _processPipelineJobGroup.MaterializeStepJobs)
                    yield return new MaterializeStepJobViewModel(materializeStepJob, _timeFormatter);

                // The result node is optional and comes last.
                if (_processPipelineJobGroup.MaterializeResultJob != null)
                    yield return new MaterializeResultJobViewModel(_processPipelineJobGroup.MaterializeResultJob, _timeFormatter);
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Messages come only from the source group's PublishLoaderJob: when it is present
                // and carries an exception, that exception becomes one message tagged with this
                // node's Id, and otherwise the sequence is empty.
                return _processPipelineJobGroup.MaterializeSourceJobGroup.PublishLoaderJob
                    .SelectMaybe(j => j.Exception.Maybe())
                    .Select(e => new JobExceptionViewModel(e, Id));
            }
        }
    }
}
