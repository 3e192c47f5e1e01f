/*
 * A step that also exposes its ClassificationSettings through a getter only.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IClassificationStep : IStep
    {
        ClassificationSettings ClassificationSettings { get; }
    }
}
