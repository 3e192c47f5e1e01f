/*
 * Minifies CSS text into a single line with the Microsoft Ajax minifier, writing colors as hex and
 * ending rules with semicolons.
 */
using Autofac.AttributeExtensions;
using Microsoft.Ajax.Utilities;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(ICssMinifier) })]
    public class CssMinifier : ICssMinifier
    {
        public string Minify(string css)
        {
            var settings = new CssSettings
            {
                ColorNames = CssColor.Hex,
                LineBreakThreshold = 2000,
                MinifyExpressions = true,
                OutputMode = Microsoft.Ajax.Utilities.OutputMode.SingleLine,
                TermSemicolons = true,
            };
            
            // A new Minifier and new settings are made on each call, so calls on this single
            // instance share nothing.
            var minifier = new Minifier();
            return minifier.MinifyStyleSheet(css, settings);
        }
    }
}
