using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Resources.Validation
{
    /// <summary>
    /// The rule set of a merge resource (MergeResourceRuleSet); a marker over IRuleSet written from
    /// its implementer.
    /// </summary>
    public interface IMergeResourceRuleSet : IRuleSet
    {
    }
}
