/*
 * Compiles a set of stylesheets into CSS for the current user agent. The sheets are combined into
 * one Less source, browser-specific CSS is replaced for that agent, and the result is compiled
 * from Less. All of this runs inside a timed log scope that records the sheet ids and count.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Portal.Helpers.Compatibility;
using Pelvazo.Logging;
using Pelvazo.Web.Core.LessCss;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
    [SingleInstance(As = [typeof(IStyleSheetCompiler)])]
    public class StyleSheetCompiler : IStyleSheetCompiler
    {
        public StyleSheetCompiler(ILogger logger)
        {
            _logger = logger;
        }

        private readonly ILogger _logger;

        public string CompileToCss(IEnumerable<IStyleSheet> styleSheets)
        {
            // The sequence is materialized once, because it is read for the log ids, the count and
            // the combine step.
            var styles = styleSheets.ToList();
            var userAgent = GarmeFen.Portal.Helpers.Compatibility.UserAgent.Current;

            // The using block covers the combine, replace and compile steps, so the logged timing
            // spans the whole compilation.
            using (this._logger.WithTiming(l => l.ForContext("Stylesheets", styles.Select(ss => ss.Id), destructureObjects: true)
                                              .Debug("Compiling {StyleSheetCount} stylesheets for {UserAgent}", styles.Count(), userAgent)))
            {
                var stylesheetData = StyleSheet.Combine(styles);
                stylesheetData = new BrowserSpecificCssReplacer(userAgent).ReplaceBrowserSpecificCss(stylesheetData);

                return LessCssParser.CompileLess(stylesheetData);
            }
        }
    }
}
