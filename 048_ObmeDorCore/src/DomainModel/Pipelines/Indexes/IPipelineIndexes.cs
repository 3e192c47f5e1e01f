/*
 * Gives a pipeline's user-defined indexes as a read-only list and its system-generated indexes as
 * an enumerable sequence.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    using System.Collections.Generic;

    public interface IPipelineIndexes
    {
        IReadOnlyList<IUserPipelineIndex> UserDefined(IPipeline pipeline);

        IEnumerable<ISystemPipelineIndex> SystemGenerated(IPipeline pipeline);
    }
}
