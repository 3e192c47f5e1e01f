/*
 * Represents one pipeline-creation job within the add-pipelines tree. Its Id joins the type name,
 * the job's table id and the job's position among its siblings. Its caption is filled with the
 * table name, and the job's exception is the only message it can report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class AddPipelineJobViewModel : JobViewModel
    {
        private IAddPipelineJob _job;
        /// <summary>
        /// Zero-based index given by the parent's Select; it goes into Id so that two jobs for the
        /// same table still get distinct Ids.
        /// </summary>
        private int _position;

        public AddPipelineJobViewModel(IAddPipelineJob job, ITimeFormatter timeFormatter, int position)
            : base(job, timeFormatter)
        {
            _job = job;
            _position = position;
        }

        /// <inheritdoc />
        public override string Id => GetType().ToString() + _job.TableId + _position.ToPlainString();

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.CreatePipeline; }
        }

        /// <inheritdoc />
        public override IStringFormatArguments CaptionArguments
        {
            // The table name of the job's table id is the single caption argument.
            get { return new StringFormatArguments(_job.TableId.Table); }
        }

        /// <inheritdoc />
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // No exception means an empty message sequence; otherwise exactly one exception
                // node is yielded, keyed by this view model's Id.
                if (_job.Exception != null)
                {
                    yield return new JobExceptionViewModel(_job.Exception, Id);
                }
            }
        }
    }
}
