using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

/// <summary>
/// The strings every resource has (its name and description); the per-type providers add their own to these.
/// </summary>
[SingleInstance(As = new[] { typeof(IResourceLocalizationProvider<Resource>) })]
public class ResourceLocalizationProvider : IResourceLocalizationProvider<Resource>
{
    public IEnumerable<ILocalizableString> LocalizableStrings(Resource resource)
    {
        if (resource.Name != null) yield return resource.Name;
        if (resource.Description != null) yield return resource.Description;
    }
}
