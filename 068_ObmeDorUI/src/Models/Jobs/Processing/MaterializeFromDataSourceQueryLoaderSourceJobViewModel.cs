/*
 * Presents a job that materializes a source from a data-source query as a tree node. Its messages
 * come from the shared data-source message provider, with this node's Id as the parent id. A
 * partitioned load adds one child node holding the partitions, while a bulk load or missing load
 * info adds none.
 */
using ObmeDor.UI.Jobs;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Time.Formatting.TimeFormatter;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class MaterializeFromDataSourceQueryLoaderSourceJobViewModel : JobViewModel
    {
        private readonly IMaterializeFromDataSourceQueryLoaderSourceJob _job;
        private readonly IFromDataSourceMaterializationJobMessageViewModelsProvider _messageViewModelsProvider;
        private readonly ISourceMaterializationJobMessageViewModelsProvider _jobMessageViewModelsProvider;
        private readonly ITimeFormatter _timeFormatter;

        public MaterializeFromDataSourceQueryLoaderSourceJobViewModel(IMaterializeFromDataSourceQueryLoaderSourceJob job, ITimeFormatter timeFormatter, IFromDataSourceMaterializationJobMessageViewModelsProvider messageViewModelsProvider, ISourceMaterializationJobMessageViewModelsProvider jobMessageViewModelsProvider)
            : base(job, timeFormatter)
        {
            _timeFormatter = timeFormatter;
            _job = job;
            _messageViewModelsProvider = messageViewModelsProvider;
            _jobMessageViewModelsProvider = jobMessageViewModelsProvider;
        }

        public override System.Enum Code => ProcessModelJobCode.ReadFromSource;

        /// <summary>
        /// Type name, data source id and pipeline id are joined with no separator. The same string
        /// prefixes the ids of the messages and of the partitioning child.
        /// </summary>
        public override string Id => GetType().ToString() + _job.DataSource.Id + _job.Pipeline.Id;
        
        /// <summary>
        /// Evaluated on each read and enumerated lazily, so messages reflect the job's current
        /// state.
        /// </summary>
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages =>
            _messageViewModelsProvider.FromDataSourceMessages(_job, Id);

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get 
            {
                // A partitioned load yields one PartitioningJobViewModelNode over a ToArray
                // snapshot of the partitions, while a bulk load or null load info yields an empty
                // array.
                return _job.MaterializeInfo.LoadInfo?.Match(
                    bulk => new IJobViewModelTreeNode[] { },
                    partitions => new[]{new PartitioningJobViewModelNode(_job, _jobMessageViewModelsProvider,
                        _timeFormatter, Id,
                        partitions.ToArray())})
                    ?? new IJobViewModelTreeNode[]{};
            }
        }

        /// <summary>
        /// Fail shows errors as errors; any other error behavior shows them as warnings.
        /// </summary>
        protected override JobViewModelTreeNode.ErrorDisplayType DisplayErrorsAs =>
            _job.ErrorBehavior == JobErrorBehavior.Fail
                ? JobViewModelTreeNode.ErrorDisplayType.Error : JobViewModelTreeNode.ErrorDisplayType.Warning;
    }
}
