/*
 * Shows a job that materializes one data source table for a pipeline as a node in the job tree.
 * Its caption names the table as schema.table, followed by the data source name. Its messages come
 * from the injected materialization message provider, and it has children only when the
 * materialization was partitioned. Errors are downgraded to warnings when the job is configured to
 * suppress them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Localization;
using ObmeDor.Core.WarehouseMetaData;
using ObmeDor.SerializationModel;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.UI.Jobs;
using Pelvazo.Text;
using Pelvazo.Utilities;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation;
using StringExtensions = Pelvazo.Text.StringExtensions;

namespace ObmeDor.UI.Models.Jobs
{
    public class MaterializeFromDataSourceTableLoaderSourceJobViewModel : JobViewModel
    {
        private readonly IMaterializeFromDataSourceTableLoaderSourceJob _materializeSourceJob;
        private readonly ISourceMaterializationJobMessageViewModelsProvider _sourceMaterializationJobMessageViewModelsProvider;
        private readonly Time.Formatting.TimeFormatter.ITimeFormatter _timeFormatter;

        public override Enum Code => ProcessModelJobCode.MaterializeTableSource;

        /// <summary>
        /// Joins the type name, data source id, encoded table id and pipeline id with no separator.
        /// The result is then passed as the parent id that message nodes and the partition node
        /// build their own ids from.
        /// </summary>
        public override string Id => GetType().ToString() + _materializeSourceJob.DataSupplier.DataSource.Id + _materializeSourceJob.DataSupplier.SourceTable.EncodedId + _materializeSourceJob.Pipeline.Id;

        public override IStringFormatArguments CaptionArguments
        {
            get
            {
                SourceTableId sourceTableId = _materializeSourceJob.DataSupplier.SourceTable;
                return new StringFormatArguments(sourceTableId.Schema + "." + sourceTableId.Table)
                    .Add(_materializeSourceJob.DataSupplier.DataSource.Name);
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => _sourceMaterializationJobMessageViewModelsProvider.GetMaterializationMessages(_materializeSourceJob, Id, _materializeSourceJob.MaterializeInfo, _materializeSourceJob.Exception);

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // A bulk materialization yields no children, and a partitioned one yields exactly
                // one PartitioningJobViewModelNode over the materialized partition list. When
                // MaterializationInfo is null, the ?? fallback also yields an empty sequence.
                return _materializeSourceJob.MaterializeInfo.MaterializationInfo
                    ?.Match(
                        bulk => Enumerable.Empty<IJobViewModelTreeNode>(),
                        partitions =>
                            new PartitioningJobViewModelNode(_materializeSourceJob, _timeFormatter, Id, partitions.ToList())
                                .ToEnumerable()) ?? Enumerable.Empty<IJobViewModelTreeNode>();
            }
        }

        protected override JobViewModelTreeNode.ErrorDisplayType DisplayErrorsAs
        {
            get
            {
                // Only Suppress shows errors as warnings; every other ErrorBehavior value shows
                // them as errors.
                if (_materializeSourceJob.ErrorBehavior == JobErrorBehavior.Suppress)
                    return JobViewModelTreeNode.ErrorDisplayType.DisplayAsWarning;
                return JobViewModelTreeNode.ErrorDisplayType.DisplayAsError;
            }
        }
    }
}
