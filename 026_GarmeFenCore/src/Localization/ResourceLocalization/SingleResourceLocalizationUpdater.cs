using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

/// <summary>
/// A row's translation goes into the resource's string with the row's differentiator and default culture value (a row
/// written for a default text since changed is left out); cleaning takes the cultures' translations out of every string.
/// </summary>
[InstancePerDependency(As = new[] { typeof(ISingleResourceLocalizationUpdater) })]
public class SingleResourceLocalizationUpdater : ISingleResourceLocalizationUpdater
{
    private readonly ISingleResourceLocalizationProvider localizationProvider;

    public SingleResourceLocalizationUpdater(ISingleResourceLocalizationProvider localizationProvider)
    {
        this.localizationProvider = localizationProvider;
    }

    public void UpdateLocalizations(Resource resource, IEnumerable<ResourceLocalizationRow> matchingRows)
    {
        var strings = localizationProvider.LocalizableStrings(resource).ToList();
        foreach (var row in matchingRows.Where(r => r.Locale != LocalizableString.DefaultCultureName))
        {
            foreach (var localizableString in strings.Where(s => s.Differentiator == row.Differentiator && s.DefaultCultureValue == row.DefaultCultureValue))
                localizableString.ImportTranslation(row.Locale, row.TranslatedValue);
        }
    }

    public void CleanLocalizations(Resource resource, IEnumerable<string> culturesToRemove)
    {
        var cultures = (culturesToRemove ?? Enumerable.Empty<string>()).Where(c => c != LocalizableString.DefaultCultureName).ToList();
        foreach (var localizableString in localizationProvider.LocalizableStrings(resource).OfType<LocalizableString>())
            cultures.ForEach(localizableString.RemoveTranslation);
    }
}
