/*
 * Gives the localizable strings of a calculated member: the generic resource strings from the
 * injected provider, followed by its display folder.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;
using System.Collections.Generic;
using Pelvazo.Collections;

namespace Pelvazo.Query.QueryParts
{
    public class PelvazoCalculatedMemberLocalizationProvider : IResourceLocalizationProvider<PelvazoCalculatedMember>
    {
        private IResourceLocalizationProvider<Resource> _resourceLocalization;

        public PelvazoCalculatedMemberLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization)
        {
            _resourceLocalization = resourceLocalization;
        }

        public IEnumerable<ILocalizableString> LocalizableStrings(PelvazoCalculatedMember resource)
        {
            // DisplayFolder is always the last item in the sequence.
            return _resourceLocalization.LocalizableStrings(resource).Append(resource.DisplayFolder);
        }
    }
}
