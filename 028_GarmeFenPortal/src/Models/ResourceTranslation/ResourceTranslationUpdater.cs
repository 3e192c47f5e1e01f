/*
 * Flattens a translation update from the client into a localization table, hands it to the
 * importer, and then asks the cleaner to drop the cultures the client removed. Each non-default
 * culture value of each localizable item becomes one row. That row carries the resource, its path,
 * the item's differentiator and its default-culture text. The default culture itself yields no
 * row. The resource ID list is built once and passed to both calls, with import first and clean
 * second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;

namespace GarmeFen.Portal.Models.ResourceTranslation;

public class ResourceTranslationUpdater : IResourceTranslationUpdater
{
    private readonly IResourceSetLocalizationCleaner resourceSetLocalizationCleaner;
    private readonly IResourceSetLocalizationImporter resourceSetLocalizationImporter;

    public ResourceTranslationUpdater(IResourceSetLocalizationCleaner resourceSetLocalizationCleaner, IResourceSetLocalizationImporter resourceSetLocalizationImporter)
    {
        this.resourceSetLocalizationCleaner = resourceSetLocalizationCleaner;
        this.resourceSetLocalizationImporter = resourceSetLocalizationImporter;
    }

    public void ApplyUpdate(UpdateTranslationsModel update)
    {
        ResourceLocalizationTable table = new ResourceLocalizationTable()
        {
            Rows = update.Resources
                .SelectMany(r => r.LocalizableItems
                    .SelectMany(s => s.CultureValues
                        .Where(c => c.Key != LocalizableString.DefaultCultureName)
                        .Select(c => new ResourceLocalizationRow()
                        {
                            ResourceId = r.ResourceId,
                            RelativePath = r.RelativePath,
                            Differentiator = s.Differentiator,
                            Locale = c.Key,
                            DefaultCultureValue = s.CultureValues[LocalizableString.DefaultCultureName],
                            TranslatedValue = c.Value,
                        })
                ))
                .ToList()
        };

        List<Guid> updatedResourceIds = update.Resources.Select(r => r.ResourceId).ToList();
        resourceSetLocalizationImporter.Import(table, updatedResourceIds);
        resourceSetLocalizationCleaner.Clean(updatedResourceIds, update.RemovedCultures);
    }
}
