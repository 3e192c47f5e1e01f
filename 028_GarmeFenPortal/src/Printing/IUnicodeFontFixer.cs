/*
 * Replaces unsupported Unicode fonts in HTML and returns the resulting HTML.
 */
namespace GarmeFen.Portal.Printing
{
	public interface IUnicodeFontFixer
	{
		string ReplaceUnsupportedUnicodeFonts(string html);
	}
}
