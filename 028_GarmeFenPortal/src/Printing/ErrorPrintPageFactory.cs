/*
 * Renders a one-page error print page. The document overload keeps only the document's first page.
 * The fragment overload builds the error script bundle with no client objects, then compiles the
 * style sheets through the cache and minifies them. It passes the script, styles, body classes and
 * the single page of HTML to the print view renderer.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core.StyleSheets;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using Pelvazo.Caching;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing
{
    public class ErrorPrintPageFactory : IPrintPageFactory
    {
        private readonly ICommonStyleSheets commonStyleSheet;
        private readonly IPrintEngineSettings printEngineSettings;
        private readonly IPrintViewRenderer printViewRenderer;
        private readonly ICachingStyleSheetCompiler cachingStyleSheetCompiler;
        private readonly IContentParsingImageClassesStyleSheetBuilder imageClassesStyleSheetBuilder;
        private readonly IPrintScriptBuilder scriptBuilder;

        public ErrorPrintPageFactory(ICommonStyleSheets commonStyleSheet, IPrintEngineSettings printEngineSettings, IPrintViewRenderer printViewRenderer,
            ICachingStyleSheetCompiler cachingStyleSheetCompiler, IContentParsingImageClassesStyleSheetBuilder imageClassesStyleSheetBuilder, IPrintScriptBuilder scriptBuilder)
        {
            this.commonStyleSheet = commonStyleSheet;
            this.printEngineSettings = printEngineSettings;
            this.printViewRenderer = printViewRenderer;
            this.cachingStyleSheetCompiler = cachingStyleSheetCompiler;
            this.imageClassesStyleSheetBuilder = imageClassesStyleSheetBuilder;
            this.scriptBuilder = scriptBuilder;
        }

        public string Create(IPrintableHtmlDocument document, Pixels pageWidth)
        {
            // Later pages are dropped, and a document with no pages makes First throw.
            return Create(document.AllPages.First(), pageWidth);
        }

        public string Create(IScriptedHtmlFragment fragment, Pixels pageWidth)
        {
            // No client object builders are passed, so the script comes from the Error bundle
            // alone.
            var script = scriptBuilder.BuildScript(PrintScriptBundles.Error, Enumerable.Empty<Pelvazo.Web.Core.Scripts.IClientObjectBuilder>());
            var printModel = new PrintModel
            {
                Script = HtmlSanitizer.EscapeJavascriptScriptBlock(script),
                Style = new CssMinifier().Minify(cachingStyleSheetCompiler.CachedOrCompileToCss(GetStyles(pageWidth, fragment.Contents))),
                BodyClasses = printEngineSettings.DocumentCssClasses,
                Pages = new[] { fragment.Contents }
            };

            return printViewRenderer.Render(printModel);
        }

        private IEnumerable<IStyleSheet> GetStyles(Pixels pageWidth, string html)
        {
            // Doubled braces become literal braces in the interpolated string. A width of 800
            // pixels gives ".print-page { width: 800px; }".
            var pageWidthStyle = $".print-page {{ width: {pageWidth.IntValue}px; }}";
            return commonStyleSheet
                .Concat(printEngineSettings.Styles)
                .Concat(new [] { new CustomStyleSheet("PageWidth", new Less(pageWidthStyle), pageWidth.Value.ToPlainString()) })
                .Prepend(imageClassesStyleSheetBuilder.Build(html))
                .Distinct();
        }
    }
}
