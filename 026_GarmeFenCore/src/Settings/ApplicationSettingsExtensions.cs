/*
 * Helpers over IApplicationSettings that split the background task server setting and resolve
 * culture names without throwing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Settings;

public static class ApplicationSettingsExtensions
{
    /// <summary>
    /// For example, " a , b" splits on commas and trims to "a" and "b".
    /// </summary>
    public static IEnumerable<string> BackgroundTaskServerList(
        this IApplicationSettings settings) =>
        settings.BackgroundTaskServers.Split(',')
                .Select(m => m.Trim())
                .NotDefaultOrEmpty();

    private static CultureInfo? TryGetCultureInfo(string culture)
    {
        try
        {
            // An empty name gives null without a lookup, and an unknown name is caught below and
            // also gives null.
            return culture.IsNotEmpty() ? CultureInfo.GetCultureInfo(culture) : null;
        } catch (CultureNotFoundException)
        {
            return null;
        }
    }
}
