/*
 * Enumerates the upgrade stages, localized through SolutionUpgradeProgressText and also exported
 * as a JavaScript enum.
 */
using Pelvazo.Localization;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

[LocalizableEnum(typeof(SolutionUpgradeProgressText))]
[Pelvazo.Attributes.JavaScriptEnum(nameof(Pelvazo))]
public enum SolutionUpgradeProgress
{
    /// <summary>
    /// Values are implicit, running from Preparing at 0 to Complete at 5, so reordering the members
    /// changes their numbers.
    /// </summary>
    Preparing,
    ImportingSolution,
    ConfiguringNewModel,
    ReplacingOldSolution,
    CleanUp,
    Complete,
}
