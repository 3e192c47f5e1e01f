/*
 * Produces job message tree nodes for a from-data-source loader materialization job, placed under
 * the given parent id.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public interface IFromDataSourceMaterializationJobMessageViewModelsProvider
    {
        IEnumerable<IJobMessageViewModelTreeNode> FromDataSourceMessages(IMaterializeFromDataSourceLoaderSourceJob fromDataSourceLoaderSourceJob, string parentId);
    }
}
