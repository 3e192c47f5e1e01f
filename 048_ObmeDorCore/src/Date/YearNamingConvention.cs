/*
 * Three year naming conventions: start/end pair, end year only, and start year only.
 * YearNamingConventionText supplies their localization.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.Date
{
    [LocalizableEnum(typeof(YearNamingConventionText))]
    [JavaScriptEnum("ObmeDor.UI.DateSettings")]
    public enum YearNamingConvention
    {
        StartYearSlashEndYear,
        EndYear,
        StartYear
    }

}
