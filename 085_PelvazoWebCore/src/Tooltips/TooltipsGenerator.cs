/*
 * Turns a culture's text collection into tooltips. Keys are grouped by the part before their last
 * underscore, and each group needs both a _Title entry and a _Text entry. Each tooltip also gets a
 * help URL, built from the key alone or from the key together with a context key when one is
 * given.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;

namespace Pelvazo.Web.Core.Tooltips
{
    [SingleInstance(As = new[] { typeof(ITooltipsGenerator) })]
    public class TooltipsGenerator : ITooltipsGenerator
    {
        public IReadOnlyDictionary<string, ClientTooltip> Generate(ITextCollectionProvider textCollectionProvider, CultureInfo culture, string helpUrlContextKey = null)
        {
            var tooltipStrings = textCollectionProvider.TextCollection(culture).GetValues();
            // For example, Save_Title and Save_Text give one tooltip under "Save". A lone
            // Save_Title throws TooltipException for the missing Save_Text.
            return FindTooltipKeys(tooltipStrings).ToDictionary(k => k, k => ClientTooltip(k, tooltipStrings, helpUrlContextKey));
        }

        private static IEnumerable<string> FindTooltipKeys(IReadOnlyDictionary<string, string> tooltipStrings)
        {
            // Distinct keeps ToDictionary from meeting duplicate keys. A key with no underscore
            // gives LastIndexOf -1, so Substring throws ArgumentOutOfRangeException.
            return tooltipStrings.Keys.Select(k => k.Substring(0, k.LastIndexOf('_'))).Distinct();
        }

        private static ClientTooltip ClientTooltip(string key, IReadOnlyDictionary<string, string> tooltipStrings, string helpUrlContextKey)
        {
            var title = GetTitle(key, tooltipStrings);
            var text = GetText(key, tooltipStrings);
            var helpUrl = helpUrlContextKey == null 
                          ? HelpUrlGenerator.ForTooltip(key) 
                          : HelpUrlGenerator.ForTooltip(helpUrlContextKey, key);
            return new ClientTooltip(title, text, helpUrl);
        }

        private static string GetTitle(string key, IReadOnlyDictionary<string, string> tooltipStrings)
        {
            return TryGetValueElseThrow(tooltipStrings, key + "_Title");
        }

        private static string GetText(string key, IReadOnlyDictionary<string, string> tooltipStrings)
        {
            return TryGetValueElseThrow(tooltipStrings, key + "_Text");
        }

        // A missing key is reported by name instead of returning null, so an incomplete
        // translation fails the whole Generate call.
        private static string TryGetValueElseThrow(IReadOnlyDictionary<string, string> localizedStrings, string key)
        {
            if (localizedStrings.TryGetValue(key, out var value))
                return value;
            throw new TooltipException("Could not find resource: " + key);
        }
    }
}
