/*
 * A step that also exposes its UnpivotSettings through a getter only.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IUnpivotStep : IStep
    {
        UnpivotSettings UnpivotSettings { get; }
    }
}
