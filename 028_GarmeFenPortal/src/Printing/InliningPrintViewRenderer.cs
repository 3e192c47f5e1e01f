/*
 * Renders a print model to one self-contained HTML string. The Razor renderer produces the markup,
 * images are embedded into it, and unsupported Unicode fonts are then replaced.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Pages.Printing;

namespace GarmeFen.Portal.Printing
{
    /// <summary>
    /// Registered as one shared instance, and its only fields are the three collaborators.
    /// </summary>
    [SingleInstance(As=new []{typeof(IPrintViewRenderer)})]
    public class InliningPrintViewRenderer : IPrintViewRenderer
    {
        private readonly IRazorPrintViewRenderer razorPrintViewRenderer;
        private readonly IUnicodeFontFixer fontFixer;
        private readonly IHtmlImageEmbedder imageEmbedder;


        public InliningPrintViewRenderer(IRazorPrintViewRenderer razorPrintViewRenderer, IUnicodeFontFixer fontFixer, IHtmlImageEmbedder imageEmbedder)
        {
            this.razorPrintViewRenderer = razorPrintViewRenderer;
            this.fontFixer = fontFixer;
            this.imageEmbedder = imageEmbedder;
        }

        public string Render(PrintModel printModel)
        {
            var html = razorPrintViewRenderer.Render(printModel);
            // Images are embedded before fonts are fixed, so the font pass runs over the markup
            // with images already in place.
            return fontFixer.ReplaceUnsupportedUnicodeFonts(imageEmbedder.EmbedImages(html));
        }
    }
}
