/*
 * Internal string helpers: Join takes the separator second, and the emptiness checks wrap
 * string.IsNullOrEmpty, so they also run on null.
 */
namespace Pelvazo.Mdx
{
	using System.Collections.Generic;
	
	internal static class Extensions
	{
		public static string Join(this IEnumerable<string> values, string separator) {
			return string.Join(separator, values);
		}

		public static bool IsNotEmpty(this string value) {
			return !value.IsNullOrEmpty();
		}

		public static bool IsNullOrEmpty(this string value) {
			return string.IsNullOrEmpty(value);
		}
	}
}
