/*
 * Works out a dashboard image's printed size from its ImageDisplay mode. Fit and Fill scale by one
 * ratio to keep the aspect ratio, and Stretch returns the container size. Center keeps the image's
 * own pixel size, and any other mode goes to the downscaling calculator.
 */
using System;
using System.Drawing;

using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Images
{
	public class DashboardImagePrintSizeCalculator : IImagePrintSizeCalculator
	{
		private readonly ImageDisplay _imageDisplay;
		private readonly DownscalingImagePrintSizeCalculator _downscalingImagePrintSizeCalculator;

		public DashboardImagePrintSizeCalculator(ImageDisplay imageDisplay, DownscalingImagePrintSizeCalculator downscalingImagePrintSizeCalculator)
		{
			_imageDisplay = imageDisplay;
			_downscalingImagePrintSizeCalculator = downscalingImagePrintSizeCalculator;
		}

		public Size<Pixels> GetPrintedSize(Size<Pixels> containerSize, System.Drawing.Size imageSize)
		{
			if (_imageDisplay == ImageDisplay.Fit)
				return ResizeToFitMaintainingAspectRatio(containerSize, imageSize);
			else if (_imageDisplay == ImageDisplay.Fill)
				return ResizeToFillMaintainingAspectRatio(containerSize, imageSize);
			else if (_imageDisplay == ImageDisplay.Stretch)
				return containerSize;
			else if (_imageDisplay == ImageDisplay.Center)
				return new Size<Pixels>(imageSize.Width, imageSize.Height);
			else
				return _downscalingImagePrintSizeCalculator.GetPrintedSize(containerSize, imageSize);
		}

		private static Size<Pixels> ResizeToFitMaintainingAspectRatio(Size<Pixels> containerSize, Size imageSize)
		{
			// The smaller of the two ratios makes the whole image fit inside the container.
			// Example: an 800x400 image in a 400x300 container gives ratios 0.5 and 0.75, so 0.5
			// and a 400x200 result.
			float ratio = Math.Min(containerSize.Width.Value / imageSize.Width, containerSize.Height.Value / imageSize.Height);
			return ScaleImage(imageSize, ratio);
		}

		private static Size<Pixels> ResizeToFillMaintainingAspectRatio(Size<Pixels> containerSize, Size imageSize)
		{
			// The larger ratio makes the image cover the container, and the outer Max keeps it
			// from shrinking. Example: a 100x50 image in 400x300 gives ratios 4 and 6, so 600x300.
			float ratio = Math.Max(1.0f, Math.Max(containerSize.Width.Value / imageSize.Width, containerSize.Height.Value / imageSize.Height));
			return ScaleImage(imageSize, ratio);
		}

		private static Size<Pixels> ScaleImage(Size imageSize, float ratio)
		{
			return new Size<Pixels>(imageSize.Width * ratio, imageSize.Height * ratio);
		}
	}
}
