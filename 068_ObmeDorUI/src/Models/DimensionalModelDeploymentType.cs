/*
 * Deployment choice for a dimensional model: Database alone (0), or DatabaseAndDimensional (1).
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.UI.Models
{
    [LocalizableEnum(typeof(DimensionalModelDeploymentTypeText))]
    [JavaScriptEnum("ObmeDor.UI.Model")]
    public enum DimensionalModelDeploymentType
    {
        Database,
        DatabaseAndDimensional
    }
}
