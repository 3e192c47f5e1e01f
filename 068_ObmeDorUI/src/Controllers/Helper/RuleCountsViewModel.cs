/*
 * Declares a marker interface and an error result whose IsValid is always false, typed as the
 * literal false in TypeScript.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IRuleCountsViewModel
    {}

    [UsedInTypeScript]
    public record RuleCountsErrorViewModel(string ErrorMessage): Controllers.IRuleCountsViewModel
    {
        [CustomTypeScriptType("false")]
        public bool IsValid => false;
    }
}
