/*
 * A step that also exposes its hydrated common output transform settings through a getter only.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface ICommonOutputStep : IStep
    {
        IHydratedCommonOutputTransformSettings CommonOutputTransformSettings { get; }
    }
}
