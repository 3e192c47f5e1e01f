/*
 * Creates a measured HTML title fragment for a given page width.
 */
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.RichTexts
{
	public interface ITitleFragmentFactory
	{
		IMeasuredHtmlFragment Create(Pixels pageWidth);
	}
}
