/*
 * Shapes sent to the client for the translation page: a TranslationModel lists cultures and
 * resources, each resource carries localizable strings, and each string maps culture names to
 * text.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Controllers;

namespace GarmeFen.Portal.Models.ResourceTranslation;

[UsedInTypeScript]
public class LocalizableStringModel
{
    public Guid Differentiator { get; set; }
    /// <summary>
    /// Keyed by culture name; the entry under the default culture name holds the text the
    /// translations are based on.
    /// </summary>
    public Dictionary<string, string> CultureValues { get; set; }
}[UsedInTypeScript]
public class ResourceLocalizationModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string RelativePath { get; set; }
    public string LocalizedPath { get; set; }
    public string Url { get; set; }
    public string IconUrl { get; set; }
    public IEnumerable<LocalizableStringModel> LocalizableItems { get; set; }
}
[UsedInTypeScript]
public class TranslationModel
{
    public IEnumerable<CultureModel> Cultures { get; set; }
    public IEnumerable<ResourceLocalizationModel> Resources { get; set; }
    public bool AutoTranslationConfigured { get; set; }
}
