namespace ObmeDor.Core.DomainModel.Preview
{
    /// <summary>
    /// Publishes the preview of a pipeline's steps up to and including a selected step.
    /// </summary>
    public interface IPreviewUntilStepJob : IPreviewStepsJob
    {
    }
}
