/*
 * Builds the data the translation page shows for a set of top-level resources. The top-level IDs
 * are used twice in the localization provider call: once expanded into the translatable resources
 * the user may manage, and once to find their shared root path. Each returned resource set becomes
 * a view model with names, paths, links and per-item culture values. The cultures offered for
 * editing are gathered from those values. The result also reports whether an automatic translation
 * service key is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
namespace GarmeFen.Portal.Models.ResourceTranslation;

public class TranslationModelBuilder : ITranslationModelBuilder
{
    private readonly IResourceUrlResolver resourceUrlResolver;
    private readonly Pelvazo.Web.Core.Models.IResourceIconProvider iconProvider;
    private readonly IResourceSetLocalizationProvider resourceSetLocalizationProvider;
    private readonly ITranslatableResourcesProvider translatableResourcesProvider;
    private readonly ISharedRootPathProvider sharedRootPathProvider;
    private readonly TranslationServiceKey autoTranslationServiceKey;
    private readonly IResourceAncestryService ancestryService;

    public TranslationModelBuilder(IResourceUrlResolver resourceUrlResolver, Pelvazo.Web.Core.Models.IResourceIconProvider iconProvider, IResourceSetLocalizationProvider resourceSetLocalizationProvider, ITranslatableResourcesProvider translatableResourcesProvider, ISharedRootPathProvider sharedRootPathProvider, TranslationServiceKey autoTranslationServiceKey, IResourceAncestryService ancestryService)
    {
        this.resourceUrlResolver = resourceUrlResolver;
        this.iconProvider = iconProvider;
        this.resourceSetLocalizationProvider = resourceSetLocalizationProvider;
        this.translatableResourcesProvider = translatableResourcesProvider;
        this.sharedRootPathProvider = sharedRootPathProvider;
        this.autoTranslationServiceKey = autoTranslationServiceKey;
        this.ancestryService = ancestryService;
    }

    public TranslationModel BuildTranslationModel(List<Guid> topLevelResourceIds)
    {
        // Materialized with ToList so the resource lookups and the URL and icon calls run once;
        // each LocalizableItems sequence inside stays a deferred Select.
        List<ResourceLocalizationModel> resources = (from r in LocalizableItems(topLevelResourceIds)
                select new ResourceLocalizationModel()
                {
                    Id = r.Resource.Id,
                    Name = r.Resource.Name.Value,
                    RelativePath = r.ResourceRelativePath.UnescapedPath,
                    LocalizedPath = ancestryService.LocalizedResourcePath(r.Resource),
                    Url = resourceUrlResolver.Portal(r.Resource),
                    IconUrl = iconProvider.GetIconUrl(r.Resource),
                    LocalizableItems = r.LocalizableItems.Select(i => new LocalizableStringModel()
                    {
                        Differentiator = i.Differentiator,
                        CultureValues = i.CultureStrings.ToDictionary(s => s.Culture, s => s.Value),
                    })
                }
            )
            .ToList();
        
        // Collects each culture that appears on any item, once, and leaves out the default
        // culture; items holding default, de, fr and default, de give de and fr. The query is
        // deferred, so the CultureInfo objects are created only when Cultures is enumerated.
        var cultures = resources.SelectMany(r => r.LocalizableItems)
            .SelectMany(i => i.CultureValues)
            .Select(v=>v.Key)
            .Distinct()
            .Where(c => c != LocalizableString.DefaultCultureName)
            .Select(c => new CultureModel(new System.Globalization.CultureInfo(c)));


        return new TranslationModel()
        {
            Resources = resources,
            Cultures = cultures,
            AutoTranslationConfigured = autoTranslationServiceKey.Value.IsNotEmptyOrWhiteSpace()
        };
    }

    private IEnumerable<ResourceLocalizationSet> LocalizableItems(List<Guid> topLevelResourceIds)
    {
        return resourceSetLocalizationProvider.LocalizableItems(TranslatableResourceIds(topLevelResourceIds), RootFolderPath(topLevelResourceIds));
    }

    private IResourcePath RootFolderPath(IEnumerable<Guid> topLevelResourceIds)
    {
        return sharedRootPathProvider.GetRootPath(topLevelResourceIds);
    }

    private IEnumerable<Guid> TranslatableResourceIds(IEnumerable<Guid> topLevelResourceIds)
    {
        return translatableResourcesProvider.TranslatableResources(topLevelResourceIds);
    }
}
