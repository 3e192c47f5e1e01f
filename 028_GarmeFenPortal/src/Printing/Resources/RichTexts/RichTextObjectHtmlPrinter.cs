/*
 * Prints one rich-text object as a one-fragment HTML document, with tokens resolved against the
 * context's resource.
 */
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.RichTexts
{
	public class RichTextObjectHtmlPrinter : IHtmlPrinter
	{
		private RichTextObject richTextObject;
		private ITokenContext tokenContext;
		private IRichTextHtmlFragmentFactory richTextHtmlFragmentFactory;
		
		public RichTextObjectHtmlPrinter(RichTextObject richTextObject, ITokenContext tokenContext, IRichTextHtmlFragmentFactory richTextHtmlFragmentFactory)
		{
			this.richTextObject = richTextObject;
			this.tokenContext = tokenContext;
			this.richTextHtmlFragmentFactory = richTextHtmlFragmentFactory;
		}

		public IPrintableHtmlDocument Print(Size<Pixels> pageSize)
		{
			// Only the page width is passed on. The page height plays no part, so the content is
			// not split into pages here.
			var fragment = richTextHtmlFragmentFactory.Create(richTextObject, tokenContext.Context, pageSize.Width);
			return new PrintableHtmlDocument(fragment);
		}
	}
}
