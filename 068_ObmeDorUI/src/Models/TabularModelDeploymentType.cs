/*
 * Deployment choice for a tabular model: Database (0) or DatabaseAndTabular (1).
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.UI.Models
{
    [LocalizableEnum(typeof(TabularModelDeploymentTypeText))]
    [JavaScriptEnum("ObmeDor.UI.Model")]
    public enum TabularModelDeploymentType
    {
        Database,
        DatabaseAndTabular
    }
}
