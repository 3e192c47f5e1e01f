namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    /// <summary>
    /// The rules of a pipeline and of what it depends on.
    /// </summary>
    public interface IPipelineWithDependenciesRuleSet : IRuleSet
    {
    }
}
