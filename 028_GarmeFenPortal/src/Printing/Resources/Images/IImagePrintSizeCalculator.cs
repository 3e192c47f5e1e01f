/*
 * Computes an image's printed pixel size from its container size and its System.Drawing size.
 */
using System.Drawing;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Images
{
	public interface IImagePrintSizeCalculator
	{
		Size<Pixels> GetPrintedSize(Size<Pixels> containerSize, Size imageSize);
	}
}
