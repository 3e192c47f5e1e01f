/*
 * Holds two optional lists of culture models: all cultures and content cultures.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Controllers;

[UsedInTypeScript]
public class AllCulturesViewModel
{
    public IEnumerable<CultureModel>? AllCultures { get; set; }
    public IEnumerable<CultureModel>? ContentCultures { get; set; }
}
