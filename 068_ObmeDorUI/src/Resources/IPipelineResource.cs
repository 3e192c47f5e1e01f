using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// A pipeline resource, design-time (<see cref="PipelineResource"/>) or published
    /// (<see cref="PublishedPipelineResource"/>), holding the pipeline's state.
    /// </summary>
    public interface IPipelineResource : IModellerResource<IPipelineState>
    {
    }
}
