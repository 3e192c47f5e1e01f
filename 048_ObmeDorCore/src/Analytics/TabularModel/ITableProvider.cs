/*
 * Lists table names as strings, either for a whole read-only model or for a given list of
 * pipelines that make up a schema.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics.TabularModel
{
    public interface ITableProvider
    {
        IReadOnlyList<string> Tables(IReadOnlyModel model);
        IReadOnlyList<string> TablesInRole(IReadOnlyList<IPipeline> pipelinesInSchema);
    }
}
