/*
 * Checks ErrorPrintPageFactory. It prints only the first page of an error document, with the error
 * script bundle and the document's CSS classes on the body. Its style sheets are compiled with the
 * image-class sheet first and include a page-width sheet. Mock callbacks capture the render model
 * and the compiled sheet list for the asserts.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Portal.Printing;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;
using Moq;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ErrorPrintPageTests
    {
        [Fact]
        public void An_error_document_prints_its_first_page_with_the_error_script_and_the_page_width()
        {
            var common = new Mock<ICommonStyleSheets>();
            // A new empty enumerator is returned on each call, so the common sheets can be
            // enumerated more than once.
            common.Setup(c => c.GetEnumerator()).Returns(() => new List<IStyleSheet>().GetEnumerator());
            var settings = new Mock<IPrintEngineSettings>();
            settings.Setup(s => s.DocumentCssClasses).Returns(new[] { "print" });
            settings.Setup(s => s.Styles).Returns(new IStyleSheet[0]);
            List<IStyleSheet> compiled = null;
            var compiler = new Mock<ICachingStyleSheetCompiler>();
            // Captures the sheets passed for compilation as a list and returns fixed CSS.
            compiler.Setup(c => c.CachedOrCompileToCss(It.IsAny<IEnumerable<IStyleSheet>>(), It.IsAny<CacheExpireType>()))
                    .Callback<IEnumerable<IStyleSheet>, CacheExpireType>((s, _) => compiled = s.ToList()).Returns(".a { color: red; }");
            var images = new Mock<IContentParsingImageClassesStyleSheetBuilder>();
            images.Setup(i => i.Build(It.IsAny<string>())).Returns(new CustomStyleSheet("Images", Less.Empty, "0"));
            var scripts = new Mock<IPrintScriptBuilder>();
            // Only the Error bundle returns a script; any other bundle gives null.
            scripts.Setup(s => s.BuildScript(PrintScriptBundles.Error, It.IsAny<IEnumerable<IClientObjectBuilder>>())).Returns("error();");
            PrintModel rendered = null;
            var renderer = new Mock<IPrintViewRenderer>();
            // Captures the model handed to the renderer.
            renderer.Setup(r => r.Render(It.IsAny<PrintModel>())).Callback<PrintModel>(m => rendered = m).Returns("<html/>");
            IScriptedHtmlFragment Page(string html) => Mock.Of<IScriptedHtmlFragment>(f => f.Contents == html);
            var pages = new[] { Page("<p>failed</p>"), Page("<p>second</p>") };
            var document = Mock.Of<IPrintableHtmlDocument>(d => d.AllPages == pages);

            var html = new ErrorPrintPageFactory(common.Object, settings.Object, renderer.Object, compiler.Object, images.Object, scripts.Object)
                .Create(document, new Pixels(793.7f));

            Assert.Equal("<html/>", html);
            Assert.Equal("error();", rendered.Script);
            // Only the first of the two pages is rendered.
            Assert.Equal(new[] { "<p>failed</p>" }, rendered.Pages);
            Assert.Equal(new[] { "print" }, rendered.BodyClasses);
            // The image-class sheet comes first in the compiled list.
            Assert.Equal("Images", compiled.First().Id);
            Assert.Contains(".print-page { width: 793px; }", compiled.Single(s => s.Id == "PageWidth").Content.ToString());
        }
    }
}
