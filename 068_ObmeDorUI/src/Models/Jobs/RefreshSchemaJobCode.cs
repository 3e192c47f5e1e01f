/*
 * Schema refresh job codes; the only member covers reloading pipeline names and descriptions.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.Jobs
{
    [JavaScriptEnum("ObmeDor.UI.Models.Jobs")]
    [LocalizableEnum(typeof(RefreshSchemaJobCodeText))]
    public enum RefreshSchemaJobCode
    {
        ReloadPipelineNamesAndDescriptions,
    }
}
