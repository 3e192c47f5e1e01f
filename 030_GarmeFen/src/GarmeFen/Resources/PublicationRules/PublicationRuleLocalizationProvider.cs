/*
 * Gathers the localizable strings of a publication rule by chaining the generic resource strings,
 * the strings of its query parts, its subject, and the strings found inside its rich-text message.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Query;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Resources.PublicationRules {
    public class PublicationRuleLocalizationProvider : IResourceLocalizationProvider<PublicationRule> {
        private readonly IResourceLocalizationProvider<Resource> _resourceLocalization;
        private readonly IQueryPartContainerLocalizationProvider _queryLocalization;
        private readonly IRichTextObjectContentLocalizationProvider _richTextLocalization;

        public PublicationRuleLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization, IQueryPartContainerLocalizationProvider queryLocalization, IRichTextObjectContentLocalizationProvider richTextLocalization) {
            _resourceLocalization = resourceLocalization;
            _queryLocalization = queryLocalization;
            _richTextLocalization = richTextLocalization;
        }

        public IEnumerable<ILocalizableString> LocalizableStrings(PublicationRule resource) {
            // The order is fixed: resource, query, subject, then message content. All three
            // providers are called while this chain is built; Concat and Append only defer
            // iterating their results. No duplicates are removed.
            return _resourceLocalization.LocalizableStrings(resource)
                                        .Concat(_queryLocalization.LocalizableStrings(resource))
                                        .Append(resource.Subject)
                                        .Concat(_richTextLocalization.LocalizableStringsInContent(resource.Message));
        }
    }
}
