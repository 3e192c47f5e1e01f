/*
 * Scales an image to its container but never enlarges it, because the scale factor is capped at 1.
 */
using System;

using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Images
{
	public class DownscalingImagePrintSizeCalculator : IImagePrintSizeCalculator
	{
		public Size<Pixels> GetPrintedSize(Size<Pixels> containerSize, System.Drawing.Size imageSize)
		{
			// Whatever Scaling.CalculateScaleFactor returns, values above 1 become 1, so a small
			// image keeps its native size.
			float scaleFactor = Math.Min(1.0f,
				(float)Scaling.CalculateScaleFactor(imageSize.Width, imageSize.Height, containerSize.Width.Value, containerSize.Height.Value));

			return new Size<Pixels>(imageSize.Width * scaleFactor, imageSize.Height * scaleFactor);
		}
	}
}
