/*
 * Shows the saving of several pipelines as a parent node with one SavePipelineJobViewModel child
 * per inner save job, all sharing the stored time formatter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    public class SavePipelinesJobViewModel : JobViewModel
    {
        private ISavePipelinesJob _job;
        private readonly ITimeFormatter _timeFormatter;

        public SavePipelinesJobViewModel(ISavePipelinesJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _timeFormatter = timeFormatter;
            _job = job;
        }

        /// <inheritdoc />
        public override string Id
        {
            get { return GetType().ToString(); }
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return CommonJobCode.SavePipelines; }
        }

        /// <inheritdoc />
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // The Select is not materialized. Each enumeration of the returned sequence reads
                // SavePipelineJobs again at that moment and creates new child view models.
                return _job.SavePipelineJobs.Select(j => new SavePipelineJobViewModel(j, _timeFormatter));
            }
        }
    }
}
