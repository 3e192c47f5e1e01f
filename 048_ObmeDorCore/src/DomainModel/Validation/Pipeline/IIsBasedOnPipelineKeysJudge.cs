/*
 * Decides whether a set of mapped remote columns rests on keys, either the keys of a whole
 * pipeline or those of a single IPipelineIndex; both methods return a plain, non-nullable bool.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IIsBasedOnPipelineKeysJudge
    {
        bool IsBasedOnPipelineKeys(IPipeline pipeline, IEnumerable<IRemoteColumnReference> mappingRemoteColumns);

        bool IsBasedOnIndex(IPipelineIndex index, IEnumerable<IRemoteColumnReference> mappingRemoteColumns);
    }
}
