/*
 * Generates a title as a System.Drawing image; it takes no arguments.
 */
using System.Drawing;

namespace GarmeFen.Portal.Printing.Resources.RichTexts
{
	public interface ITitleAsImageGenerator
	{
		System.Drawing.Image Generate();
	}
}
