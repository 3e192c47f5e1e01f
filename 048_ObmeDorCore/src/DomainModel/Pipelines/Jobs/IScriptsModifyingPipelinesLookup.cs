/*
 * Internal lookup that returns the data scripts modifying a given pipeline as a read-only list.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Processing.Scripts;
    using System.Collections.Generic;

    internal interface IScriptsModifyingPipelinesLookup
    {
        IReadOnlyList<IDataScript> GetScriptsModifyingPipeline(IPipeline pipeline);
    }
}
