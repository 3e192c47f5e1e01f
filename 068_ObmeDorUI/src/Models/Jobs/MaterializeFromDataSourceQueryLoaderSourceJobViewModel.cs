/*
 * Presents a data-source query materialization job as a read-from-source tree node. Messages come
 * from the shared materialization message provider. Child nodes depend on how the data was loaded:
 * a partitioned load adds one partitioning node, while a bulk load or a load with no
 * materialization info adds none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;
using Pelvazo.Time.Formatting.TimeFormatter.Extensions;

namespace ObmeDor.UI.Models.Jobs
{
    public class MaterializeFromDataSourceQueryLoaderSourceJobViewModel : JobViewModel
    {
        private IMaterializeFromDataSourceQueryLoaderSourceJob _materializeJob;
        private ISourceMaterializationJobMessageViewModelsProvider _materializationJobMessageViewModelsProvider;
        private readonly ITimeFormatter _timeFormatter;

        public override Enum Code => ProcessModelJobCode.ReadFromSource;

        /// <summary>
        /// The Id joins type name, data source id and pipeline id, so one pipeline reading two data
        /// sources yields two ids; it is also the parent id handed to the partitioning node.
        /// </summary>
        public override string Id => $"{base.GetType()}{_materializeJob.DataSource.Id}{_materializeJob.Pipeline.Id}";
        
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => _materializationJobMessageViewModelsProvider.GetMaterializationMessages(_materializeJob, Id,
            _materializeJob.MaterializeInfo, _materializeJob.Exception);

        /// <summary>
        /// Null MaterializationInfo falls through to the empty sequence; for partitions, ToList
        /// copies the partitions into the list the child node keeps.
        /// </summary>
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => _materializeJob.MaterializeInfo.MaterializationInfo?.Match(bulk => Enumerable.Empty<IJobViewModelTreeNode>(), 
            partitions => new PartitioningJobViewModelNode(_materializeJob, _timeFormatter, Id, partitions.ToList()).ToEnumerable()) ?? Enumerable.Empty<IJobViewModelTreeNode>();

        protected override JobViewModelTreeNode.ErrorDisplayType DisplayErrorsAs
        {
            get
            {
                // Jobs set to ignore errors collapse them; all others propagate.
                if (_materializeJob.ErrorBehavior == Core.Jobs.JobErrorBehavior.Ignore)                    
                {
                    return JobViewModelTreeNode.ErrorDisplayType.IgnoreAndCollapse;
                }

                return JobViewModelTreeNode.ErrorDisplayType.Propagate;
            }
        }
    }
}
