/*
 * Builds the print model for a section's header and footer page. Two embedded stylesheets, the
 * header rich text and the footer rich text each become an HTML fragment, and they are combined in
 * that order. A builder from the factory receives the combined fragment and the page width and
 * height. Both rich-text fragments are laid out at the page width and wrapped with a css class of
 * header or footer, so the stylesheets can target each one.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Resources.RichTexts;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class HeaderFooterPrintModelBuilder : IHeaderFooterPrintModelBuilder
    {
        private readonly IEmbeddedStyleSheetFactory _cssFactory;
        private readonly IRichTextHtmlFragmentFactory _richTextHtmlFragmentFactory;
        private readonly IWrappedHtmlFragmentFactory _wrappedHtmlFragmentFactory;
        /// <summary>
        /// Invoked once per Build call, so each model is assembled on whatever builder the factory
        /// returns at that moment instead of on a builder held as a field.
        /// </summary>
        private readonly Func<IPrintModelBuilder> _printModelBuilder;

        public HeaderFooterPrintModelBuilder(
            IEmbeddedStyleSheetFactory cssFactory,
            IRichTextHtmlFragmentFactory richTextHtmlFragmentFactory,
            IWrappedHtmlFragmentFactory wrappedHtmlFragmentFactory,
            Func<IPrintModelBuilder> printModelBuilder)
        {
            _cssFactory = cssFactory;
            _richTextHtmlFragmentFactory = richTextHtmlFragmentFactory;
            _wrappedHtmlFragmentFactory = wrappedHtmlFragmentFactory;
            _printModelBuilder = printModelBuilder;
        }

        public PrintModel Build(IFilteredSection section, Resource context, Size<Pixels> pageSize)
        {
            // Holds only the stylesheets, with empty markup, so the styles travel inside the
            // combined fragment ahead of the header and footer.
            IScriptedHtmlFragment stylesFragment = new ScriptedHtmlFragment(Styles, string.Empty);
            // Either Header or Footer may be null when this is reached through
            // HeaderFooterPrintPageFactory, which only rules out the case where both are null.
            var richTextHeaderFragment = GetFragment(section.Header, context, pageSize, "header");
            var richTextFooterFragment = GetFragment(section.Footer, context, pageSize, "footer");
            var combinedFragment = new CombinedScriptedHtmlFragment(stylesFragment, richTextHeaderFragment, richTextFooterFragment);

            return _printModelBuilder()
                .AddFragment(combinedFragment)
                .PageWidth(pageSize.Width)
                .PageHeight(pageSize.Height)
                .Build();
        }

        /// <summary>
        /// Because this is an iterator, both stylesheets are fetched from this class's assembly
        /// again each time the property is enumerated.
        /// </summary>
        private IEnumerable<IStyleSheet> Styles
        {
            get
            {
                yield return _cssFactory.Get(GetType().Assembly, "GarmeFen.Portal.Styles.Print.PhantomPrint.less");
                yield return _cssFactory.Get(GetType().Assembly, "GarmeFen.Portal.Styles.Print.PhantomHeaderFooter.less");
            }
        }

        private IScriptedHtmlFragment GetFragment(RichTextObject richText, Resource context, Size<Pixels> pageSize, string cssClass)
        {
            var fragment = _richTextHtmlFragmentFactory.Create(richText, context, pageSize.Width);
            return _wrappedHtmlFragmentFactory.Create(fragment, new[] { cssClass });
        }
    }
}
