/*
 * Reporting capabilities a solution can offer: UnifiedDataLayer (0) or PELVAZOAnalytics (1).
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models
{
    [TypeScriptEnum("Pelvazo")]
    [LocalizableEnum(typeof(SolutionText))]
    public enum SolutionReportingCapabilities
    {
        UnifiedDataLayer,
        PELVAZOAnalytics
    }
}
