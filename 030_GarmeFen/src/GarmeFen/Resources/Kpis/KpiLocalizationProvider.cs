/*
 * Collects the localizable strings of a KPI by combining three providers passed to the
 * constructor. One gives the general resource strings, one gives the strings from the KPI's query
 * parts, and one gives the strings inside its rich-text title.
 */
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Localization;
using Pelvazo.Query;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Kpis;

public class KpiLocalizationProvider(
    IResourceLocalizationProvider<Resource> resourceLocalization,
    IQueryPartContainerLocalizationProvider queryLocalization,
    IRichTextObjectContentLocalizationProvider richTextLocalization)
    : IResourceLocalizationProvider<Kpi>
{
    private readonly IResourceLocalizationProvider<Resource> _resourceLocalization = resourceLocalization;
    private readonly IQueryPartContainerLocalizationProvider _queryLocalization = queryLocalization;
    private readonly IRichTextObjectContentLocalizationProvider _richTextLocalization = richTextLocalization;

    /// <summary>
    /// The three sequences are joined in that order without removing duplicates. All three
    /// providers are called when this method runs, but their results are enumerated only when the
    /// caller iterates.
    /// </summary>
    public IEnumerable<ILocalizableString> LocalizableStrings(Kpi resource) =>
        _resourceLocalization.LocalizableStrings(resource)
            .Concat(_queryLocalization.LocalizableStrings(resource))
            .Concat(_richTextLocalization.LocalizableStringsInContent(resource.Title));
}
