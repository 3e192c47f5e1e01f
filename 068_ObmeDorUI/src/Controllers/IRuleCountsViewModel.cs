/*
 * Rule counts view model used in TypeScript, exposing whether it is valid.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers {
    [UsedInTypeScript]
    public interface IRuleCountsViewModel {
        bool IsValid { get; }
    }
}
