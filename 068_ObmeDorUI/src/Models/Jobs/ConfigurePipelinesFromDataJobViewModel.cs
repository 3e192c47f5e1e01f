/*
 * Presents configuring pipelines from data as a parent node whose children follow the wrapped
 * job's steps in a fixed order. Loader primary key detection and data-detected relationship
 * detection appear only when they apply. Column selection, truncated date columns, date
 * relationship detection and the supplier column update are always listed. Every validating child
 * gets its own new ValidationMessageProvider.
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
    internal class ConfigurePipelinesFromDataJobViewModel : JobViewModel
    {
        private IConfigurePipelinesFromDataJob _job;
        private readonly ITimeFormatter _timeFormatter;

        public ConfigurePipelinesFromDataJobViewModel(IConfigurePipelinesFromDataJob job, ITimeFormatter timeFormatter)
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
            get { return AddPipelinesJobCode.ConfigurePipelinesFromData; }
        }

        /// <inheritdoc />
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // The primary key node appears only if at least one preview-based detection job
                // exists. The intermediate jobs in this chain are dereferenced without checks, so
                // they must not be null here.
                if (_job.LoaderPrimaryKeyDetectionJob.PrimaryKeyDetectionJob.DetectLoaderPrimaryKeyFromPreviewJobs.Any())
                {
                    // This constructor takes the message provider before the time formatter, the
                    // reverse of the relationship detection nodes below.
                    yield return new ValidatingLoaderPrimaryKeyDetectionJobViewModel(_job.LoaderPrimaryKeyDetectionJob, new ValidationMessageProvider(), _timeFormatter);
                }

                // Relationship detection is optional; a null job simply leaves out its node.
                if (_job.RelationshipDetectionJob != null)
                {
                    yield return new ValidatingDataDetectedRelationshipDetectionJobViewModel(_job.RelationshipDetectionJob, _timeFormatter, new ValidationMessageProvider());
                }

                // These four children are yielded without null checks, in this order.
                yield return new SetInitialColumnSelectionJobViewModel(_job.SetInitialColumnSelectionJob, _timeFormatter);
                yield return new AddAllTruncatedDateColumnsJobViewModel(_job.AddAllTruncatedDateColumnsJob, _timeFormatter);
                yield return new ValidatingDateRelationshipDetectionJobViewModel(_job.DateRelationshipDetectionJob, _timeFormatter, new ValidationMessageProvider());
                yield return new UpdateDataSupplierColumnsJobViewModel(_job.UpdateDataSupplierColumnsJob, _timeFormatter);
            }
        }
    }
}
