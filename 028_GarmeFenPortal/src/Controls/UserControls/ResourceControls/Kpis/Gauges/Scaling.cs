/*
 * Computes one factor that fits a size into an available area, and applies it to a Size. Every
 * overload ends in the four-double version, which checks its inputs and treats an available
 * dimension of zero as having no limit. Nullable limits become zero, so null also means no limit.
 */
using System;
using System.Windows;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges
{
	using Pelvazo.Attributes;

	public static class Scaling
	{
		public static double CalculateScaleFactor( double width, double height, double availableWidth, double availableHeight )
		{
			if( width <= 0d )
			{
				throw new ArgumentOutOfRangeException(nameof(width));
			}

			if( height <= 0d )
			{
				throw new ArgumentOutOfRangeException(nameof(height));
			}

			// Zero is allowed here, unlike width and height, because zero means no limit below.
			if (availableWidth < 0d)
			{
				throw new ArgumentOutOfRangeException(nameof(availableWidth));
			}
			if (availableHeight < 0d)
			{
				throw new ArgumentOutOfRangeException(nameof(availableHeight));
			}
			// With neither dimension limited, the factor stays at 1.
			double scaleFactor = 1.0;
			if (availableWidth > 0)
			{
				// Width alone can enlarge: 100 wide into 300 available gives 3.
				scaleFactor = availableWidth / width;
			}
			if (availableHeight > 0)
			{
				// The smaller ratio keeps both sides inside their limits. For example, 200 by 100
				// into 100 by 100 gives min(0.5, 1.0) = 0.5.
				scaleFactor = Math.Min(scaleFactor, availableHeight / height);
			}
			return scaleFactor;
		}
		[SuppressParameterCheck( "size", @"It'll be checked in a called method." )]
		[SuppressParameterCheck( "availableSize", @"It'll be checked in a called method." )]
		public static double CalculateScaleFactor( System.Windows.Size size, System.Windows.Size availableSize )
		{
			return CalculateScaleFactor( size.Width, size.Height, availableSize.Width, availableSize.Height );
		}
		[SuppressParameterCheck( "size", @"It'll be checked in a called method." )]
		[SuppressParameterCheck( "availableWidth", @"It'll be checked in a called method." )]
		[SuppressParameterCheck( "availableHeight", @"It'll be checked in a called method." )]
		public static double CalculateScaleFactor( System.Windows.Size size, double? availableWidth, double? availableHeight )
		{
			// A missing limit becomes 0, which the checks accept and read as unconstrained.
			return CalculateScaleFactor( size, 
				new System.Windows.Size( availableWidth ?? default, 
					availableHeight ?? default ) );
		}
		[SuppressParameterCheck( "size", @"It'll be checked in a called method." )]
		[SuppressParameterCheck( "scaleFactor", @"It'll be checked in a called method." )]
		public static System.Windows.Size Scale( this System.Windows.Size size, double scaleFactor )
		{
			// Both sides use the same factor, so the aspect ratio holds: 200 by 100 at 0.5 gives
			// 100 by 50.
			return new System.Windows.Size
			{
				Width = ( size.Width * scaleFactor ),
				Height = ( size.Height * scaleFactor )
			};
		}
	}
}
