/*
 * Non-generic counterpart of IResourceLocalizationProvider, listing localizable strings for any
 * Resource.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

public interface ISingleResourceLocalizationProvider
{
    IEnumerable<ILocalizableString> LocalizableStrings(Resource resource);
}
