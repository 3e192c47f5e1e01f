/*
 * Stores and reads the request's CultureSet in the per-request item bag, keyed by the full name of
 * the CultureSet type. Outside a request, setting does nothing and reading returns null.
 */
using GarmeFen.Core.Cultures;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Owin;

internal static class RequestLocalizationExtensions
{
    private static string CulturesKey => typeof(CultureSet).FullName!;

    public static void SetRequestCultures(this IRequestContext requestContext, CultureSet cultureSet)
    {
        if (requestContext.IsAvailable)
        {
            requestContext.Items[CulturesKey] = cultureSet;
        }
    }

    public static CultureSet? GetRequestCultures(this IRequestContext requestContext)
    {
        if (!requestContext.IsAvailable) return null;

        return requestContext.GetItem<CultureSet>(CulturesKey);
    }
}
