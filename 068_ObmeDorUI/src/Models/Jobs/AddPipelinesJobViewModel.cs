/*
 * Shows the job that creates several pipelines as a parent node. Each inner job becomes one
 * AddPipelineJobViewModel child, and the stored time formatter is passed on to every child.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class AddPipelinesJobViewModel : JobViewModel
    {
        private IAddPipelinesJob _job;
        private readonly ITimeFormatter _timeFormatter;

        public AddPipelinesJobViewModel(IAddPipelinesJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _timeFormatter = timeFormatter;
            _job = job;
        }

        /// <inheritdoc />
        public override string Id => GetType().ToString();

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.CreatePipelines; }
        }

        /// <inheritdoc />
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // Select's index overload supplies each child's position, so the first inner job
                // gets 0 and the second gets 1. ToArray builds the list once per read of this
                // property, so each read yields new child view models.
                return _job.AddPipelineJobs.Select((j, i) => new AddPipelineJobViewModel(j, _timeFormatter, i)).ToArray();
            }
        }
    }
}
