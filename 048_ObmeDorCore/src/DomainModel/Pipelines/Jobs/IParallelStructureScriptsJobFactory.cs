/*
 * Creates the parallel structure-scripts job from a read-only list of structure scripts and a job
 * error behavior.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Processing.Scripts;
    using System.Collections.Generic;

    public interface IParallelStructureScriptsJobFactory
    {
        IParallelStructureScriptsJob Create(
            IReadOnlyList<IStructureScript> structureScripts,
            JobErrorBehavior errorBehavior);
    }
}
