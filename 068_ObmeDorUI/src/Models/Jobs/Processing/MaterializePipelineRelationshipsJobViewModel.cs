/*
 * Wraps a pipeline relationships materialization job as a tree node whose messages are one
 * exception view per warehouse exception on the job.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class MaterializePipelineRelationshipsJobViewModel : JobViewModel
    {
        private readonly IMaterializePipelineRelationshipsJob _job;
        private readonly string _id;

        public MaterializePipelineRelationshipsJobViewModel(IMaterializePipelineRelationshipsJob job, ITimeFormatter timeFormatter, string id)
            : base(job, timeFormatter)
        {
            _job = job;
            _id = id;
        }

        public override Enum Code => ProcessModelJobCode.MaterializePipelineRelationships;

        /// <summary>
        /// Unlike the other job views here, the Id suffix comes from the id the caller passes in,
        /// not from a pipeline.
        /// </summary>
        public override string Id => this.GetType()?.ToString() + this._id;


        /// <summary>
        /// Each exception view gets the same Id, and the projection runs again on every read of
        /// Messages.
        /// </summary>
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => this._job.WarehouseExceptions
            .Select(exception => new JobExceptionViewModel(exception, Id));
    }
}
