/*
 * Latest or tracked handling for a column, tied to localized text and a JavaScript enum.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    [LocalizableEnum(typeof(ColumnTrackingTypeText))]
    [JavaScriptEnum("ObmeDor.UI.Pipeline.History")]
    public enum ColumnTrackingType
    {
        Latest,

        Tracked
    }
}
