/*
 * Presents a pipeline-relationship materialization job in the job tree, turning each warehouse
 * exception the job collected into a message node keyed by this view model's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
    public class MaterializePipelineRelationshipsJobViewModel : JobViewModel
    {
        private IMaterializePipelineRelationshipsJob _materializePipelineRelationshipsJob;
        private string _idPostfix;

        public override Enum Code => ProcessModelJobCode.MaterializePipelineRelationships;
        /// <summary>
        /// Id is the runtime type name followed by _idPostfix, and it also keys every exception
        /// message below.
        /// </summary>
        public override string Id => GetType()?.ToString() + _idPostfix;

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => _materializePipelineRelationshipsJob.WarehouseExceptions.Select(exception => new JobExceptionViewModel(exception, Id));
    }
}
