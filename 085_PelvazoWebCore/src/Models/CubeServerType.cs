/*
 * Cube server kinds, marked for TypeScript and localized through CubeServerTypeText; None is value
 * 0 and the default.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace Pelvazo.Web.Core.Models
{
    [TypeScriptEnum(Namespace = "Pelvazo.DataSources")]
    [LocalizableEnum(typeof(CubeServerTypeText))]
    public enum CubeServerType
    {
        None,
        AnalysisServices,
        ProvisionedAnalysisServices,
        AzureAnalysisServices
    }
}
