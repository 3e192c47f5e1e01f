namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    /// <summary>
    /// The rules a pipeline must pass before it can be previewed up to a selected step.
    /// </summary>
    public interface IPipelineStepPreviewRuleSet : IRuleSet
    {
    }
}
