/*
 * Measures a scripted fragment's rendered height. A full print page is built around the fragment
 * at the given width, images are embedded into that page, and the result goes to the height
 * measurer.
 */
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Phantom.Measurer;
using GarmeFen.Resources.Printing;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public class HtmlFragmentMeasurer : IHtmlFragmentMeasurer
    {
        private readonly IPrintPageFactory _printPageFactory;
        private readonly IHtmlHeightMeasurer _measurer;
        private readonly IHtmlImageEmbedder _imageEmbedder;

        public HtmlFragmentMeasurer(IPrintPageFactory printPageFactory, IHtmlHeightMeasurer measurer, IHtmlImageEmbedder imageEmbedder)
        {
            _printPageFactory = printPageFactory;
            _measurer = measurer;
            _imageEmbedder = imageEmbedder;
        }

        public Pixels MeasureHeight(IScriptedHtmlFragment fragment, Pixels pageWidth)
        {
            // Null or empty contents return zero straight away, so no page is built or measured.
            if (fragment == null || fragment.Contents.IsNullOrEmpty()) return (Pixels)0f;

            string content = _printPageFactory.Create(fragment, pageWidth);
            // Embedding runs on the finished page string, before it is handed to the measurer.
            content = _imageEmbedder.EmbedImages(content);

            return _measurer.MeasureHeight(content);
        }
    }
}
