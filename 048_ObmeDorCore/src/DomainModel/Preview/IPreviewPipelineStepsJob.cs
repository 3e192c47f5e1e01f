namespace ObmeDor.Core.DomainModel.Preview
{
    /// <summary>
    /// Publishes the preview of every step of a whole pipeline, after its loader was previewed.
    /// </summary>
    public interface IPreviewPipelineStepsJob : IPreviewStepsJob
    {
    }
}
