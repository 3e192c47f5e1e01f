/*
 * Builds a printable HTML page that shows a rendered KPI as one image. Print asks the image
 * renderer for an image at the page width and height in pixels and reads the whole image stream
 * into bytes. It embeds those bytes as a base64 data URI in an img tag sized to the image's
 * reported RenderedSize. It then wraps that body with the KPI print style sheet in a scripted
 * fragment.
 */
namespace GarmeFen.Portal.Printing.Resources.Kpis
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Pelvazo.Web.Core.StyleSheets;
    using HtmlFragment.Scripts;
    using Portal.Models;
    using Portal.Helpers;
    using Printers;

    public class KpiHtmlPrinter
        : IHtmlPrinter
    {
        private readonly IEmbeddedStyleSheetFactory cssFactory;
        private readonly IKpiImageRenderer imageRenderer;
        private readonly IHtmlImageEmbedder imageEmbedder;

        public KpiHtmlPrinter(IEmbeddedStyleSheetFactory cssFactory, IKpiImageRenderer imageRenderer, IHtmlImageEmbedder imageEmbedder)
        {
            this.cssFactory = cssFactory;
            this.imageRenderer = imageRenderer;
            this.imageEmbedder = imageEmbedder;
        }

        public IPrintableHtmlDocument Print(GarmeFen.Resources.Printing.Size<GarmeFen.Resources.Printing.Pixels> pageSize)
        {
            // Render the KPI
            var image = imageRenderer.Render(pageSize.Width.IntValue, pageSize.Height.IntValue);

            // Combine HTML body, images, style sheets and script
            string bodyHtml = $"<div class=\"kpi-container\"><img width=\"{image.RenderedSize.Width.IntValue}\" height=\"{image.RenderedSize.Height.IntValue}\" src=\"{imageEmbedder.CreateBase64DataUri(image.MimeType, ReadBytes(image.Stream))}\"></div>";
            return new PrintableHtmlDocument(new ScriptedHtmlFragment(Styles, bodyHtml));
        }

        private IEnumerable<IStyleSheet> Styles
        {
            get
            {
                // The style sheet is looked up by resource name in this class's assembly, each
                // time Styles is enumerated.
                yield return cssFactory.Get(GetType().Assembly, "GarmeFen.Portal.Styles.Print.KpiPrint.less");
            }
        }

        private static byte[] ReadBytes(Stream result)
        {
            using (var ms = new MemoryStream())
            {
                // Rewinding first reads the image from its start even if the renderer left the
                // stream at its end, so the stream must support seeking.
                result.Seek(0, SeekOrigin.Begin);
                result.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
