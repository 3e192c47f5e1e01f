namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// The rules of a whole model, checked before it is published and processed.
/// </summary>
public interface IModelRuleSet : IRuleSet
{
}
