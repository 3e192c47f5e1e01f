/*
 * Looks up a pipeline by named table id, and wraps the result in Maybe to allow for no match.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IModelSearchForPipelineByTable
    {
        Maybe<IPipeline> Find(NamedTableId tableId);
    }
}
