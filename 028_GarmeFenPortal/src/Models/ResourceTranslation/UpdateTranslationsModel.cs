/*
 * Changes the client sends for translations: edited resources with their localizable strings, plus
 * culture names to remove from those resources.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.ResourceTranslation;

[UsedInTypeScript]
public class UpdateResourceLocalizationModel
{
    public Guid ResourceId { get; set; }
    public string RelativePath { get; set; }
    public IEnumerable<LocalizableStringModel> LocalizableItems { get; set; }
}[UsedInTypeScript]
public class UpdateTranslationsModel
{
    public IEnumerable<string> RemovedCultures { get; set; }
    public IEnumerable<UpdateResourceLocalizationModel> Resources { get; set; }
}
