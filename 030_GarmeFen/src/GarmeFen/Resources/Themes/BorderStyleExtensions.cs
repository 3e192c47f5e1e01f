/*
 * Gives the smallest border width each style needs: none 0, groove and ridge 2, double 3, and
 * anything else 1.
 */
using System;

namespace GarmeFen.Resources.Themes
{
	public static class BorderStyleExtensions
	{
		public static int GetMinimumBorderWidth(string style)
		{
			// The style name is parsed case-insensitively, so "double" gives 3; an unknown name
			// makes Enum.Parse throw.
			return ((BorderStyle)Enum.Parse(typeof(BorderStyle), style, true)).MinimumBorderWidth();
		}

		public static int MinimumBorderWidth(this BorderStyle style)
		{
			switch (style)
			{
				case BorderStyle.None:
					return 0;
				case BorderStyle.Groove:
				case BorderStyle.Ridge:
					return 2;
				case BorderStyle.Double:
					return 3;
				default:
					return 1;
			}
		}
	}
}
