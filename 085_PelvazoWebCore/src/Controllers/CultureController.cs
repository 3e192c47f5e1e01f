/*
 * Returns, as one JSON result, all cultures from the injected provider ordered by name and the
 * supported content cultures, each looked up by name and wrapped in CultureModel.
 */
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Cultures;
using Pelvazo.Web.Core.Mvc;

namespace Pelvazo.Web.Core.Controllers;

[TypeScriptService]
public class CultureController : Controller
{
    readonly ICulturesProvider _cultureProvider;

    public CultureController(ICulturesProvider cultureProvider) => _cultureProvider = cultureProvider;

    /// <summary>
    /// Both lists are lazy LINQ queries, run only when enumerated.
    /// </summary>
    public JsonNetResult<AllCulturesViewModel> AllCultures() => JsonNetResult.Create(new AllCulturesViewModel
    {
        AllCultures = _cultureProvider.AllCultures
            .OrderBy(c => c.Name)
            .Select(c => new CultureModel(c)),
        
        ContentCultures = ApplicationCultures.SupportedContentCultures.Select(CultureInfo.GetCultureInfo)
            .Select(c => new CultureModel(c))
    });
}
