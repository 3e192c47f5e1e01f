/*
 * Produces message nodes for a validating input-schema refresh job, with ids derived from the
 * given base id.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore.JobViewModels;

public interface IValidatingRefreshPipelineInputSchemaMessagesProvider
{
    IEnumerable<IJobMessageViewModelTreeNode> GetMessages(string baseId, IValidatingRefreshPipelineInputSchemaJob job);
}
