using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    /// <summary>
    /// Interface for process scripts that perform a data operation.
    /// </summary>
    public interface IDataScript : IProcessScript, IDomainObject, IHasDomainId
    {
        /// <summary>
        /// The data scripts that must run before this one.
        /// </summary>
        IReadOnlyList<IDataScript> DataScriptDependencies { get; }

        /// <summary>
        /// Pipeline dependencies are resolved against the model, so the result depends on the model
        /// passed in.
        /// </summary>
        IReadOnlyList<IPipeline> ResolvePipelineDependencies(IReadOnlyModel model);
        /// <summary>
        /// The pipelines whose data this script changes.
        /// </summary>
        IReadOnlyList<IPipeline> PipelinesModifiedByScript { get; }
    }
}
