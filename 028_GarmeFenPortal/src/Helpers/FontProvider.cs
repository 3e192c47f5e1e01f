/*
 * Supplies the font names offered to users. It takes five fixed names, adds font families from the
 * injected font source when the custom fonts switch is on, then removes duplicates and sorts the
 * result.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Fonts;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] {typeof(IFontProvider)})]
    public class FontProvider : IFontProvider
    {
        private readonly IFontSource _fontSource;

        public FontProvider(IFontSource fontSource)
        {
            _fontSource = fontSource;
        }

        /// <summary>
        /// The available font names.
        /// </summary>
        public IEnumerable<string> AvailableFontNames
        {
            // This is rebuilt on each enumeration, so the switch and font source are read every
            // time. Distinct is case-sensitive, so "Arial" and "arial" would both remain; OrderBy
            // uses the default culture-aware string comparer.
            get { return BaseFonts.Concat(CustomFonts).Distinct().OrderBy(name => name); }
        }

        /// <summary>
        /// Get the font name for each custom font from the database.
        /// </summary>
        private IEnumerable<string> CustomFonts
        {
            get
            {
                // With the switch off, the font source is not queried at all.
                if (!PortalSwitch.CustomFonts.Enabled)
                    return Enumerable.Empty<string>();

                return _fontSource.AllFonts.Select(f => f.FontFamily);
            }
        }

        private static IEnumerable<string> BaseFonts
        {
            get
            {
                yield return "Arial";
                yield return "Courier New";
                yield return "Times New Roman";
                yield return "Tahoma";
                yield return "Verdana";
            }
        }
    }
}
