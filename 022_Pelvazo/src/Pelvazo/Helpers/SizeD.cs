/*
 * Holds an immutable pair of double values named width and height.
 */
using System.Windows;
using System.Windows.Interop;

namespace Pelvazo.Helpers
{
	public class SizeD
	{
		public readonly double Width;
		public readonly double Height;

		public SizeD ( double width, double height )
		{
			Width = width;
			Height = height;
		}
	}
}
