/*
 * Turns a culture's text collection into tooltips grouped under a namespace. Every text key is cut
 * at its last underscore to form a tooltip key. Each distinct tooltip key must have both a
 * key_Title and a key_Text entry, and it also gets a help link from the URL generator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core;

namespace Pelvazo.Web.Core.Tooltips
{
    public class NamespacedTooltipsGenerator
    {
        private readonly IHelpUrlGenerator _helpUrlGenerator;

        private const string TitleSuffix = "_Title";

        private const string TextSuffix = "_Text";

        public NamespacedTooltipsGenerator(IHelpUrlGenerator helpUrlGenerator)
        {
            _helpUrlGenerator = helpUrlGenerator;
        }

        public NamespacedTooltips Generate(
            string nameSpace,
            ITextCollectionProvider textCollectionProvider,
            CultureInfo culture)
        {
            IReadOnlyDictionary<string, string> tooltipStrings = textCollectionProvider.TextCollection(culture).GetValues();

            // Keys are already distinct, so ToDictionary cannot hit a duplicate key.
            Dictionary<string, ClientTooltip> tooltips = FindTooltipKeys(tooltipStrings)
                .ToDictionary(k => k, k => ClientTooltip(k, tooltipStrings));

            return new NamespacedTooltips(nameSpace, tooltips);
        }

        private ClientTooltip ClientTooltip(string key, IReadOnlyDictionary<string, string> tooltipStrings)
        {
            // A missing Title or Text throws TooltipException and aborts the whole Generate call.
            string title = TryGetValueElseThrow(tooltipStrings, key + TitleSuffix);
            string text = TryGetValueElseThrow(tooltipStrings, key + TextSuffix);
            string helpLink = _helpUrlGenerator.ForTooltip(key);

            return new ClientTooltip(title, text, helpLink);
        }

        private static IEnumerable<string> FindTooltipKeys(IReadOnlyDictionary<string, string> tooltipStrings)
        {
            return tooltipStrings
                .Keys
                .Select(k => k.Substring(0, k.LastIndexOf('_')))
                .Distinct();
        }

        private static string TryGetValueElseThrow(IReadOnlyDictionary<string, string> localizedStrings, string key)
        {
            if (!localizedStrings.ContainsKey(key))
            {
                throw new TooltipException("Could not find resource: " + key);
            }

            return localizedStrings[key];
        }
    }
}
