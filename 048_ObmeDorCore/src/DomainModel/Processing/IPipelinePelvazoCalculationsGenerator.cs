/*
 * Declares producing sum members for a pipeline with the given warehouse command executor,
 * cancellable by token and guarded by a CanGenerate check.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IPipelinePelvazoCalculationsGenerator
    {
        /// <summary>
        /// Check this before calling GeneratePelvazoCalculations.
        /// </summary>
        bool CanGenerate(IPipeline pipeline);

        IEnumerable<ISumMember> GeneratePelvazoCalculations(IWarehouseCommandExecutor commandExecutor, IPipeline pipeline, CancellationToken cancellationToken);
    }
}
