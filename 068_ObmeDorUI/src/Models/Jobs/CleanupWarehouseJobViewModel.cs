/*
 * Presents warehouse cleanup and warehouse timestamp initialization as one group node. The base's
 * state provider is built over a JobGroup holding both jobs. Messages reports an exception from at
 * most one of the two jobs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    public class CleanupWarehouseJobViewModel : JobGroupViewModel
    {
        private ICleanupWarehouseJob _job;
        private IInitializeWarehouseTimestampJob _initializeWarehouseTimestampJob;

        /// <summary>
        /// In the group array, the cleanup job comes first and the timestamp job second.
        /// </summary>
        public CleanupWarehouseJobViewModel(ICleanupWarehouseJob job, IInitializeWarehouseTimestampJob initializeWarehouseTimestampJob, ITimeFormatter timeFormatter)
            : base(new AggregateJobStateProvider(new ObmeDor.Core.Jobs.JobGroup(new ObmeDor.Core.Jobs.IJob[] { job, initializeWarehouseTimestampJob })), timeFormatter)
        {
            _job = job;
            _initializeWarehouseTimestampJob = initializeWarehouseTimestampJob;
        }

        /// <inheritdoc />
        public override string Id => GetType().ToString();

        /// <inheritdoc />
        public override Enum Code
        {
            get { return ProcessModelJobCode.CleanupWarehouse; }
        }

        /// <inheritdoc />
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // The cleanup exception takes precedence. If both jobs failed, only the cleanup
                // exception is shown; the timestamp exception appears only when cleanup has none.
                // Both use this node's Id as key.
                if (_job.Exception != null)
                {
                    yield return new JobExceptionViewModel(_job.Exception, Id);
                }
                else if (_initializeWarehouseTimestampJob.Exception != null)
                {
                    yield return new JobExceptionViewModel(_initializeWarehouseTimestampJob.Exception, Id);
                }
            }
        }
    }
}
