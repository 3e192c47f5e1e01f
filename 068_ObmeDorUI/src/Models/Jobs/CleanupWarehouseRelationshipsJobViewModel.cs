/*
 * Shows a warehouse relationship cleanup as one group node whose state aggregates up to three
 * jobs: the optional MaxDop and timestamp jobs when present, and the cleanup job itself. Messages
 * surface at most one exception, chosen by a fixed priority across those jobs. The index suffix
 * lets several instances sit in one tree with distinct Ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class CleanupWarehouseRelationshipsJobViewModel : JobGroupViewModel
    {
        private ICleanWarehouseRelationshipsJob _cleanWarehouseRelationshipsJob;
        private Maybe<IApplyMaxDopJob> _cleanWarehouseRelationshipsApplyMaxDopJob;
        private Maybe<IInitializeWarehouseTimestampJob> _cleanWarehouseRelationshipsInitializeWarehouseTimestampJob;
        private string _cleanWarehouseRelationshipIndexSuffix;

        /// <summary>
        /// Absent optional jobs become null through OrNull and are filtered out, so the group holds
        /// one to three jobs in the order MaxDop, timestamp, cleanup. For example, with no MaxDop
        /// job the array is timestamp then cleanup.
        /// </summary>
        public CleanupWarehouseRelationshipsJobViewModel(ICleanWarehouseRelationshipsJob job, Maybe<IApplyMaxDopJob> applyMaxDopJob, Maybe<IInitializeWarehouseTimestampJob> initializeWarehouseTimestampJob, ITimeFormatter timeFormatter, string indexSuffix)
            : base(new AggregateJobStateProvider(new ObmeDor.Core.Jobs.JobGroup(new ObmeDor.Core.Jobs.IJob[] { applyMaxDopJob.OrNull(), initializeWarehouseTimestampJob.OrNull(), job }.Where(j => j != null).ToArray())), timeFormatter)
        {
            _cleanWarehouseRelationshipsJob = job;
            _cleanWarehouseRelationshipsApplyMaxDopJob = applyMaxDopJob;
            _cleanWarehouseRelationshipsInitializeWarehouseTimestampJob = initializeWarehouseTimestampJob;
            _cleanWarehouseRelationshipIndexSuffix = indexSuffix;
        }

        public override Enum Code
        {
            get
            {
                return ProcessModelJobCode.CleanupPipelineRelationships;
            }
        }

        public override string Id
        {
            get
            {
                // Id is the runtime type name followed by the suffix, so a suffix of 2 appends 2
                // to the type name; a null suffix appends nothing.
                return base.GetType()
                       ?.ToString() + _cleanWarehouseRelationshipIndexSuffix;
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Only the first exception found is reported, checked in the order cleanup job,
                // MaxDop job, timestamp job. A later job's exception stays hidden whenever an
                // earlier one has failed.
                if (_cleanWarehouseRelationshipsJob.Exception != null) {
                    yield return new JobExceptionViewModel
                        (_cleanWarehouseRelationshipsJob.Exception,
                         Id);
                } else {
                    var exception = _cleanWarehouseRelationshipsApplyMaxDopJob.Select(j => j.Exception)
                                                                              .OrNull();

                    if (exception != null) {
                        yield return new JobExceptionViewModel(exception,
                                                               Id);
                    } else {
                        exception = _cleanWarehouseRelationshipsInitializeWarehouseTimestampJob.Select(j => j.Exception).OrNull();

                        if (exception != null) {
                            yield return new JobExceptionViewModel
                                (exception,
                                 Id);
                        }
                    }
                }
            }
        }
    }
}
