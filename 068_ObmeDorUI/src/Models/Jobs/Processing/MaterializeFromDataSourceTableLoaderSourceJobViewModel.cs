/*
 * Presents a job that materializes one source table of a data source as a tree node. Its messages
 * come from the shared data-source message provider, keyed by this node's Id. A partitioned load
 * adds one child node over the partitions. The caption receives the qualified table name and the
 * data source name, and Fail error behavior shows errors as errors, with warnings otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.Api.Common;
using Pelvazo.Time.Formatting.TimeFormatter;
using ObmeDor.UI.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class MaterializeFromDataSourceTableLoaderSourceJobViewModel : JobViewModel
    {
        private readonly IMaterializeFromDataSourceTableLoaderSourceJob _job;
        private readonly IFromDataSourceMaterializationJobMessageViewModelsProvider _messageViewModelsProvider;
        private readonly ISourceMaterializationJobMessageViewModelsProvider _jobMessageViewModelsProvider;
        private readonly ITimeFormatter _timeFormatter;

        public MaterializeFromDataSourceTableLoaderSourceJobViewModel(IMaterializeFromDataSourceTableLoaderSourceJob job, ITimeFormatter timeFormatter, IFromDataSourceMaterializationJobMessageViewModelsProvider messageViewModelsProvider, ISourceMaterializationJobMessageViewModelsProvider jobMessageViewModelsProvider)
            : base(job, timeFormatter)
        {
            _timeFormatter = timeFormatter;
            _job = job;
            _messageViewModelsProvider = messageViewModelsProvider;
            _jobMessageViewModelsProvider = jobMessageViewModelsProvider;
        }

        public override System.Enum Code => ProcessModelJobCode.MaterializeTableSource;

        /// <summary>
        /// Adds the table's EncodedId to the data source and pipeline ids, so different tables from
        /// one data source in the same pipeline get distinct node and message ids.
        /// </summary>
        public override string Id => GetType().ToString() + _job.DataSupplier.DataSource.Id + _job.DataSupplier.SourceTable.EncodedId + _job.Pipeline.Id;

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages =>
            _messageViewModelsProvider.FromDataSourceMessages(_job, Id);

        /// <summary>
        /// The first argument is "schema.table", and the data source name is appended as the
        /// second; for example, schema "dbo" and table "Orders" give "dbo.Orders".
        /// </summary>
        public override IStringFormatArguments CaptionArguments
        {
            get
            {
                var id = _job.DataSupplier.SourceTable;
                return new StringFormatArguments(new[] { id.Schema + "." + id.Table }).Add(_job.DataSupplier.DataSource.Name);
            }
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // Bulk loads and null load info give no children. A partitioned load gives one
                // partitioning node built from an array copy of the partitions and this node's Id.
                return _job.MaterializeInfo.LoadInfo?.Match(
                    bulk => new IJobViewModelTreeNode[] { },
                    partitions => new[]{new PartitioningJobViewModelNode(_job, _jobMessageViewModelsProvider,
                        _timeFormatter, Id,
                        partitions.ToArray())})
                    ?? new IJobViewModelTreeNode[]{};
            }
        }

        /// <summary>
        /// Matches the query-loader node: Fail maps to Error, and every other behavior maps to
        /// Warning.
        /// </summary>
        protected override JobViewModelTreeNode.ErrorDisplayType DisplayErrorsAs =>
            _job.ErrorBehavior == JobErrorBehavior.Fail
                ? JobViewModelTreeNode.ErrorDisplayType.Error : JobViewModelTreeNode.ErrorDisplayType.Warning;
    }
}
