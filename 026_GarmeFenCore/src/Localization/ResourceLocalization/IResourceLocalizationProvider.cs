/*
 * Lists the localizable strings of one resource type; the contravariant T lets a provider for a
 * base resource type serve its subtypes.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

[RegisterAllImplementations]
public interface IResourceLocalizationProvider<in T> where T : Resource
{
    IEnumerable<ILocalizableString> LocalizableStrings(T resource);
}
