/*
 * Adds the pipeline a cube dimension maps to, passing every other field unchanged to the
 * CubeDimension base record and exposing the pipeline through IPipelineMappedCubeDimension.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics.CubeModel
{
    public record PipelineMappedCubeDimension(IDimension Dimension,
        CubeDimensionId Id,
        CubeDimensionName Name,
        ICLocalizedString Caption,
        IReadOnlyList<ModuleName> Modules,
        ICLocalizedString Description,
        IPipeline Pipeline,
        bool Visible) : CubeDimension(Dimension, Id, Name, Caption, Modules, Description, Visible),
        IPipelineMappedCubeDimension
    {
    }

    public interface IPipelineMappedCubeDimension : ICubeDimension
    {
        IPipeline Pipeline { get; }
    }
}
