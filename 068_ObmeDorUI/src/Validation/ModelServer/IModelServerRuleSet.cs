namespace ObmeDor.UI.Validation.ModelServer
{
    using Core.DomainModel.Validation;

    /// <summary>
    /// The rules of a model server resource (its cube and warehouse servers); the model server view
    /// registers it with RegisterResourceRuleSet.
    /// </summary>
    public interface IModelServerRuleSet : IRuleSet
    {
    }
}
