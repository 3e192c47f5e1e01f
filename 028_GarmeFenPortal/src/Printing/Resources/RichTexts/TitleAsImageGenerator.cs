/*
 * Renders a resource title to an image. The title fragment is measured at a fixed width, wrapped
 * into a print page at that width, and rendered to a PNG sized to that width and the title's
 * measured height. The PNG is then loaded as a System.Drawing image.
 */
using GarmeFen.Resources.Printing;
using Size=GarmeFen.Resources.Printing.Size<GarmeFen.Resources.Printing.Pixels>;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
namespace GarmeFen.Portal.Printing.Resources.RichTexts
{
	internal class TitleAsImageGenerator : ITitleAsImageGenerator
	{
		private static readonly Pixels Width = new Pixels(1680f);
		private ITitleFragmentFactory fragmentFactory;
		private IPrintPageFactory printPageFactory;
		private IHtmlToPngConverter htmlToPngConverter;
		
		public TitleAsImageGenerator(ITitleFragmentFactory fragmentFactory, IPrintPageFactory printPageFactory, IHtmlToPngConverter htmlToPngConverter)
		{
			this.fragmentFactory = fragmentFactory;
			this.printPageFactory = printPageFactory;
			this.htmlToPngConverter = htmlToPngConverter;
		}

		public System.Drawing.Image Generate()
		{
			var title = fragmentFactory.Create(Width);
			string page = printPageFactory.Create(new PrintableHtmlDocument(title), Width);
			// Image.FromStream needs its stream to stay open for the life of the image, which is
			// why the rendered stream is left undisposed here.
			return System.Drawing.Image.FromStream(htmlToPngConverter.Render(page, Width.IntValue, title.Height.IntValue));
		}
	}
}
