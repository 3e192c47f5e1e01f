using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.ModelWizard.Validation
{
    /// <summary>
    /// The rules run on the wizard's model-creation page before the model exists (ModelCreationRuleSet; the wizard's
    /// validation module resolves it by this interface; no file held it).
    /// </summary>
    public interface IModelCreationRuleSet : IRuleSet
    {
    }
}
