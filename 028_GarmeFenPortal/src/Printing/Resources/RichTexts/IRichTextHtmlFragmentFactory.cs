/*
 * Creates scripted HTML fragments within a pixel page width. One method handles rich text with a
 * resource as token context, the other handles a titled resource's title.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Portal.Printing.Resources.RichTexts
{
	public interface IRichTextHtmlFragmentFactory
	{
		IScriptedHtmlFragment Create(RichTextObject richTextObject, Resource tokenContext, Pixels pageWidth);
		IScriptedHtmlFragment CreateTitle(IHasTitle titledResource, Pixels pageWidth);
	}
}
