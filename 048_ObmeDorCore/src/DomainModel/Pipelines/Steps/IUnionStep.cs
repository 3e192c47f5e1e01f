/*
 * A step that also exposes its hydrated union settings through a getter only.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IUnionStep : IStep
    {
        IHydratedUnionSettings UnionSettings { get; }
    }
}
