/*
 * Produces the measured title fragment for one titled resource. The rich-text factory builds the
 * title HTML for the page width, and the measuring factory wraps it so that its height is known.
 * Callers use that height to work out how much page space the title takes before the content
 * begins.
 */
using GarmeFen.Resources;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.RichTexts
{
	public class TitleFragmentFactory : ITitleFragmentFactory
	{
		private IHasTitle titledResource;
		private IMeasuredScriptedHtmlFragmentFactory measuredFragmentFactory;
		private IRichTextHtmlFragmentFactory richTextHtmlFragmentFactory;
		
		public TitleFragmentFactory(IHasTitle titledResource, IMeasuredScriptedHtmlFragmentFactory measuredFragmentFactory, IRichTextHtmlFragmentFactory richTextHtmlFragmentFactory)
		{
			this.titledResource = titledResource;
			this.measuredFragmentFactory = measuredFragmentFactory;
			this.richTextHtmlFragmentFactory = richTextHtmlFragmentFactory;
		}

		public IMeasuredHtmlFragment Create(Pixels pageWidth)
		{
			IScriptedHtmlFragment htmlFragment = richTextHtmlFragmentFactory.CreateTitle(titledResource, pageWidth);
			return measuredFragmentFactory.Create(htmlFragment, pageWidth);
		}
	}
}
