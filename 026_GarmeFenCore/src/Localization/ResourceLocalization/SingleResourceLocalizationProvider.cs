using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core.Localization.ResourceLocalization;

/// <summary>
/// Asks the IResourceLocalizationProvider&lt;T&gt; of the resource's runtime type (the one for Resource serves types
/// with none of their own).
/// </summary>
[InstancePerDependency(As = new[] { typeof(ISingleResourceLocalizationProvider) })]
public class SingleResourceLocalizationProvider : ISingleResourceLocalizationProvider
{
    private readonly ILifetimeScope scope;

    public SingleResourceLocalizationProvider(ILifetimeScope scope)
    {
        this.scope = scope;
    }

    public IEnumerable<ILocalizableString> LocalizableStrings(Resource resource) => Typed((dynamic) resource);

    private IEnumerable<ILocalizableString> Typed<T>(T resource) where T : Resource =>
        (scope.ResolveOptional<IResourceLocalizationProvider<T>>() ?? scope.Resolve<IResourceLocalizationProvider<Resource>>()).LocalizableStrings(resource);
}
