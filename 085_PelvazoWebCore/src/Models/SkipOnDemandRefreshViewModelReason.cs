/*
 * Reasons an on-demand refresh is skipped, marked for JavaScript and localized through
 * SkipOnDemandRefreshViewModelReasonText.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace Pelvazo.Web.Core.Models 
{
    [JavaScriptEnum(Namespace = "Pelvazo")]
    [LocalizableEnum(typeof(SkipOnDemandRefreshViewModelReasonText))]
    public enum SkipOnDemandRefreshViewModelReason
    {
        DateTimePipeline,
        DisabledDataSource
    }
}
