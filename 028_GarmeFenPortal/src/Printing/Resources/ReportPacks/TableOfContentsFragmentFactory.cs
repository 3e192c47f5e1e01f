/*
 * Turns table-of-contents info into a scripted HTML fragment. A print model is built from the
 * info, rendered through a fixed Razor view, and wrapped with no stylesheets, no script bundles
 * and no client objects, so the fragment carries only the rendered markup. A single shared
 * instance is registered.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    [SingleInstance(As = new[] { typeof(ITableOfContentsFragmentFactory) })]
    public class TableOfContentsFragmentFactory : ITableOfContentsFragmentFactory
    {
        private readonly ITableOfContentsPrintModelBuilder _printModelBuilder;
        private readonly IRazorViewRenderer _printViewRenderer;

        public TableOfContentsFragmentFactory(ITableOfContentsPrintModelBuilder printModelBuilder, IRazorViewRenderer printViewRenderer)
        {
            _printModelBuilder = printModelBuilder;
            _printViewRenderer = printViewRenderer;
        }

        public IScriptedHtmlFragment Create(TableOfContentsInfo tocInfo)
        {
            var printModel = _printModelBuilder.Build(tocInfo);
            // The view path is fixed, so moving or renaming this view affects every table of
            // contents printed here.
            var renderedView = _printViewRenderer.Render(printModel, "~/Views/Print/TableOfContents.cshtml");
            return new ScriptedHtmlFragment(new IStyleSheet[0], PrintScriptBundles.None, new IClientObjectBuilder[0], renderedView);
        }
    }
}
