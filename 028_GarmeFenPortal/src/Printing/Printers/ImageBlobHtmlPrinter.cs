/*
 * Renders an image blob as a single HTML img tag. Its pixel size is fitted to the page by the size
 * calculator, and its source is the image bytes embedded as a base64 data URI.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Resources.Images;
using GarmeFen.Resources.Blobs;
using GarmeFen.Resources.Printing;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing.Printers
{
    public class ImageBlobHtmlPrinter : IHtmlPrinter
    {
        /// <summary>
        /// The placeholders are width, height and source URI, in that order.
        /// </summary>
        private const string HtmlTemplate =
            @"<img class=""ImageBlob"" width=""{0}"" height=""{1}"" src=""{2}"">";

        private readonly ImageBlob m_ImageResource;
        private readonly Helpers.IHtmlImageEmbedder m_ImageEmbedder;
        private readonly IImagePrintSizeCalculator m_SizeCalculator;

        public ImageBlobHtmlPrinter(
            ImageBlob imageResource,
            Helpers.IHtmlImageEmbedder imageEmbedder, 
            IImagePrintSizeCalculator sizeCalculator)
        {
            m_ImageResource = imageResource;
            m_ImageEmbedder = imageEmbedder;
            m_SizeCalculator = sizeCalculator;
        }

        #region Implementation of IHtmlPrinter

		public IPrintableHtmlDocument Print(Size<Pixels> pageSize)
		{
			var data = m_ImageResource.TransformToArray();
			// An image with no bytes yields an empty fragment instead of an img tag.
			if (data.Length == 0)
				return new PrintableHtmlDocument(ScriptedHtmlFragment.Empty);

			// The calculator gets the available page size and the image's own size. Its result
			// fills the width and height attributes.
			var size = m_SizeCalculator.GetPrintedSize(pageSize, m_ImageResource.GetSize());

			var uri = m_ImageEmbedder.CreateBase64DataUri(m_ImageResource.MimeType, data);
			var html = HtmlTemplate.FormatWith(size.Width, size.Height, uri);
			return new PrintableHtmlDocument(new ScriptedHtmlFragment(html));
        }

        #endregion
    }
}
