namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    /// <summary>
    /// The rules a step's transform (a calculation or a SQL step) must pass before it can be previewed.
    /// </summary>
    public interface ITransformPreviewRuleSet : IRuleSet
    {
    }
}
