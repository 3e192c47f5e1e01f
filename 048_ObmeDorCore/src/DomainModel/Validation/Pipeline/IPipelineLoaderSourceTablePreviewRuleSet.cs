namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    /// <summary>
    /// The rules a pipeline's loader must pass before one chosen source table of it can be previewed.
    /// </summary>
    public interface IPipelineLoaderSourceTablePreviewRuleSet : IRuleSet
    {
    }
}
