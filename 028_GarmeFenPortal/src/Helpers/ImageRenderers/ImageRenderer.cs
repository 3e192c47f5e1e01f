/*
 * Turns URL parameters into a key/value dictionary for templated images. Entries with a blank key
 * or an empty value are skipped, and each value is passed through the current portal theme's
 * component evaluation.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.ImageRenderers
{
    public static class ImageRenderer
    {
        public static IDictionary<string, string> ResolveComponentReferences(IEnumerable<UrlParameter> args)
        {
            return args
                .Where(arg => arg.Key.IsNotEmptyOrWhiteSpace() && arg.Value.IsNotEmpty())
                .Select(arg => KeyValuePair.Create(arg.Key, PortalThemeManager.Current.EvaluateComponentValue(arg.Value)))
                .ToDictionary();
        }
    }
}
