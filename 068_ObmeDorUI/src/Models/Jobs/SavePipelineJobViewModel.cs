/*
 * Shows the saving of one pipeline as a tree node with the SavePipeline code, captioned with the
 * pipeline's default-culture display name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    public class SavePipelineJobViewModel : JobViewModel
    {
        private ISavePipelineJob _job;

        public SavePipelineJobViewModel(ISavePipelineJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _job = job;
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return CommonJobCode.SavePipeline; }
        }

        /// <inheritdoc />
        public override IStringFormatArguments CaptionArguments
        {
            get { return new StringFormatArguments(_job.Pipeline.Name.Display.DefaultCultureValue); }
        }

        /// <inheritdoc />
        public override string Id => GetType().ToString() + _job.Pipeline.Id;
    }
}
