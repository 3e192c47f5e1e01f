namespace ObmeDor.Core.DomainModel.Preview
{
    /// <summary>
    /// Publishes the preview of a pipeline's steps before a selected step, leaving the selected step
    /// out.
    /// </summary>
    public interface IPreviewBeforeSelectedStepJob : IPreviewStepsJob
    {
    }
}
