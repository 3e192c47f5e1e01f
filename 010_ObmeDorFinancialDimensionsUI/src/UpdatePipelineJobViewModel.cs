using System;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.ModelUpdating;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// UpdatePipelineJobViewModel is the class for a run-time caption viewmodel generated from an add dimensions process update pipeline job.
    /// </summary>
    public class UpdatePipelineJobViewModel : JobViewModel
    {
        /// <summary>
        /// Source of both the Id and the caption. The caption reads the pipeline's display name
        /// again on every access, so a rename made after construction shows up in later captions.
        /// </summary>
        private readonly UpdatePipelineJob _updatePipelineJob;

        public UpdatePipelineJobViewModel(UpdatePipelineJob updatePipelineJob, ITimeFormatter timeFormatter)
            : base(updatePipelineJob, timeFormatter)
        {
            _updatePipelineJob = updatePipelineJob;
        }

        /// <summary>
        /// Gets a unique identifier for this viewmodel.  It is entirely possible to have multiple pipelines in any given
        /// add dimensions job, so this unique identifier is actually based on the unique identifier of the captioned
        /// pipeline
        /// </summary>
        public override string Id => GetType().ToString() + _updatePipelineJob.Pipeline.Id;

        /// <summary>
        /// Gets an AddDimensionsJobCode identifying this viewmodel.
        /// </summary>
        public override Enum Code => AddDimensionsJobCode.UpdatePipeline;
        
        /// <summary>
        /// Gets the caption arguments holding the name of the pipeline being updated.
        /// </summary>
        public override IStringFormatArguments CaptionArguments => new StringFormatArguments(_updatePipelineJob.Pipeline.Name.Display.Value);
    }
}
