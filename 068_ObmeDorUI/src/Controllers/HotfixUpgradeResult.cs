/*
 * Localizable outcome of a hotfix upgrade: none available, no higher version, or upgraded.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Controllers {
    [TypeScriptEnum("ObmeDor.UI")]
    [LocalizableEnum(typeof(HotfixUpgradeResultText))]
    public enum HotfixUpgradeResult {
        NoHotFixAvailable,
        NoHigherHotfixVersion,
        UpgradedToHotfix
    }
}
