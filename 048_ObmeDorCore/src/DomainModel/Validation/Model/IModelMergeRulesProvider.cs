namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
///   Provides rules checking different merge aspects.
/// </summary>
public interface IModelMergeRulesProvider
{
    /// <summary>
    ///   Gets all checking rules.
    /// </summary>
    IEnumerable<IValidationRule> GetRules(IValidationContext validationContext);
}
