namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    /// <summary>
    /// The rules a pipeline's loader must pass before the loader can be previewed.
    /// </summary>
    public interface IPipelineLoaderPreviewRuleSet : IRuleSet
    {
    }
}
