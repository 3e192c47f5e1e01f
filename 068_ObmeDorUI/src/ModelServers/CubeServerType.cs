/*
 * Kinds of cube server, with None meaning no server. Localized through the model server text and
 * exported to TypeScript.
 */
using Pelvazo.Localization;
using ObmeDor.UI.Localization;
using Pelvazo.Attributes;

namespace ObmeDor.UI.ModelServers
{
    [LocalizableEnum(typeof(ModelServerText))]
    [TypeScriptEnum("ObmeDor.UI.ModelServer")]
    public enum CubeServerType
    {
        None,
        ByoMultiDimensional,
        ProvisionedMultiDimensional,
        AzureAnalysisServices
    }
}
