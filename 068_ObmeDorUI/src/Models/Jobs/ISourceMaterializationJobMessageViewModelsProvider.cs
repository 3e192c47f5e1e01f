/*
 * Produces message tree nodes for a source materialization job from its parent job, the parent id,
 * the materialization info and any exception raised by the parent job.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
    public interface ISourceMaterializationJobMessageViewModelsProvider
    {
        IEnumerable<IJobMessageViewModelTreeNode> GetMaterializationMessages(
            IMaterializeSourceJob parentJob,
            string parentId,
            MaterializeSourceInfo materializeInfo,
            Exception parentJobException);
    }
}
