/*
 * An immutable pair of width and height with value equality, so equal sizes match as hash keys.
 */
using Pelvazo.Utilities;

namespace Pelvazo.Helpers {
	public class Size {
		public readonly int Width;
		public readonly int Height;

		public Size (int width, int height) {
			this.Width = width;
			this.Height = height;
		}

		public override bool Equals (object obj) {
			return obj.IfIs<Size> ((size) => Height == size.Height && Width == size.Width);
		}

		public override int GetHashCode () {
			// Multiplying width by 397 before the XOR makes swapped sizes hash differently: (1,2)
			// gives 399 and (2,1) gives 795.
			return Width * 397 ^ Height;
		}
	}
}
