/*
 * Collects the localizable strings of a named set. The strings come from three sources: the
 * generic resource strings, the strings of the query parts it contains (from the container
 * provider), and its display folder.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Query.QueryParts
{
    public class PelvazoNamedSetLocalizationProvider : IResourceLocalizationProvider<PelvazoNamedSet>
    {
        private IResourceLocalizationProvider<Resource> _resourceLocalization;
        private readonly IQueryPartContainerLocalizationProvider _queryLocalization;

        public PelvazoNamedSetLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization, IQueryPartContainerLocalizationProvider queryLocalization)
        {
            _resourceLocalization = resourceLocalization;
            _queryLocalization = queryLocalization;
        }

        public IEnumerable<ILocalizableString> LocalizableStrings(PelvazoNamedSet resource)
        {
            // The order is resource strings, then query-part strings, then DisplayFolder as the
            // final item.
            return _resourceLocalization.LocalizableStrings(resource).Concat(_queryLocalization.LocalizableStrings(resource)).Append(resource.DisplayFolder);
        }
    }
}
