/*
 * Collects the translatable strings of a report pack by chaining, in order, the general resource
 * strings, the slicer's strings, the query parts' strings, each resource item's custom
 * table-of-contents entry, and the header and footer content of each section break. The nested
 * providers are combined, not filtered, so any duplicates among them are kept.
 */
using JetBrains.Annotations;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Slicers;
using Pelvazo.Query;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Resources.ReportPacks
{
    public class ReportPackLocalizationProvider : IResourceLocalizationProvider<ReportPack>
    {
        private readonly IResourceLocalizationProvider<Resource> _resourceLocalization;
        private readonly IQueryPartContainerLocalizationProvider _queryLocalization;
        private readonly IRichTextObjectContentLocalizationProvider _richTextLocalization;
        private readonly IResourceLocalizationProvider<Slicer> _slicerLocalizationProvider;

        public ReportPackLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization, IQueryPartContainerLocalizationProvider queryLocalization,
            IRichTextObjectContentLocalizationProvider richTextLocalization, IResourceLocalizationProvider<Slicer> slicerLocalizationProvider)
        {
            _resourceLocalization = resourceLocalization;
            _queryLocalization = queryLocalization;
            _richTextLocalization = richTextLocalization;
            _slicerLocalizationProvider = slicerLocalizationProvider;
        }

        public IEnumerable<ILocalizableString> LocalizableStrings(ReportPack resource)
        {
            // The first three providers are called while the chain is built; the item-based parts
            // are evaluated lazily when the caller enumerates the result.
            return _resourceLocalization.LocalizableStrings(resource).Concat(_slicerLocalizationProvider.LocalizableStrings(resource.Slicer)).
                                        Concat(_queryLocalization.LocalizableStrings(resource)).
                                        Concat(CustomTocEntries(resource)).Concat(SectionBreakHeadersAndFooters(resource));
        }

        /// <summary>
        /// Yields one entry per ResourceReportPackItem, in item order, and skips items of other
        /// types through OfType.
        /// </summary>
        [NotNull]
        private static IEnumerable<LocalizableString> CustomTocEntries(ReportPack resource)
        {
            return resource.Items.OfType<ResourceReportPackItem>().Select(r => r.CustomTocEntry);
        }

        /// <summary>
        /// Section breaks keep their order in Items, and within each break the header strings come
        /// before the footer strings.
        /// </summary>
        [NotNull]
        private IEnumerable<ILocalizableString> SectionBreakHeadersAndFooters(ReportPack resource)
        {
            return resource.Items.OfType<SectionBreakReportPackItem>().
                            SelectMany(b => _richTextLocalization.LocalizableStringsInContent(b.Header).Concat(_richTextLocalization.LocalizableStringsInContent(b.Footer)));
        }
    }
}
