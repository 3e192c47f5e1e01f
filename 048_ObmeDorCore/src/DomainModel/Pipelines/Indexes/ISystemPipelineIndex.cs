/*
 * System index that also reports where it is placed, as PipelineIndexLocation flags.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    public interface ISystemPipelineIndex : IPipelineIndex
    {
        PipelineIndexLocation Location { get; }
    }
}
