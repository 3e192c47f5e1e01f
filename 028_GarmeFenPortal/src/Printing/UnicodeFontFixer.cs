/*
 * Rewrites font choices in HTML that contains Thai characters, replacing Verdana, MS Sans Serif
 * and Courier with sans-serif. This applies both to CSS font-family declarations and to font tags.
 * HTML without Thai text is returned unchanged. Replacements run in list order, each working on
 * the previous result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing
{
    /// <summary>
    /// Replaces unicode unsupported font names with a sans-serif that supports unicode
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUnicodeFontFixer) })]
    public class UnicodeFontFixer : IUnicodeFontFixer
	{
		// Holds one compiled, case-insensitive regex together with its replacement text.
		class RegexReplacePair
		{
			private readonly string _replacement;
			private readonly Regex _regex;

			public RegexReplacePair(string pattern, string replacement)
			{
				_replacement = replacement;
				_regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
			}

			protected internal string Replace(string html)
			{
				return _regex.Replace(html, _replacement);
			}
		}

		// Matches any character in the Unicode Thai block.
		private static readonly Regex ThaiCharacters = new Regex(@"\p{IsThai}", RegexOptions.Compiled);

		// Six pairs: one CSS pattern and one tag pattern per font.
		private static readonly List<RegexReplacePair> FontReplacements =
			new List<RegexReplacePair>(6)
			{
				CreateFontFamilyPair("Verdana"),
				CreateFontFacePair("Verdana"),
				CreateFontFamilyPair("MS Sans Serif"),
				CreateFontFacePair("MS Sans Serif"),
				CreateFontFamilyPair("Courier"),
				CreateFontFacePair("Courier"),
			};

		#region Implementation of IUnicodeFontFixer

		/// <summary>
        /// Replaces unicode unsupported font names with a sans-serif that supports unicode
        /// </summary>
        /// <param name="html">Html string to be fixed</param>
        /// <returns>Html string with updated font names</returns>
        public string ReplaceUnsupportedUnicodeFonts(string html)
        {
	        // The Thai check gates everything. For example, HTML with only Latin text keeps its
	        // Verdana declarations.
	        if (ThaiCharacters.IsMatch(html) == false)
		        return html;

	        // Each pair is applied in turn to the output of the one before.
	        return FontReplacements.Aggregate(html, (input, r) => r.Replace(input));
        }

		private static RegexReplacePair CreateFontFamilyPair(string fontName)
		{
			// The pattern matches an optionally quoted font name at the start of the value and
			// keeps the rest of the list up to the semicolon through $1. For example, font-family:
			// 'Verdana', Arial; becomes font-family:sans-serif, Arial;.
			return new RegexReplacePair(
				"font-family:\\s*['\"]?" + fontName.EscapeForRegex() + "['\"]?([^;]*);", 
				"font-family:sans-serif$1;");
		}

		private static RegexReplacePair CreateFontFacePair(string fontName)
		{
			// This matches only a face attribute that follows the tag name after a single space,
			// is double-quoted, and begins with the font name.
			return new RegexReplacePair(
				"<font face=\"" + fontName.EscapeForRegex() + "\"",
				"<font face=\"sans-serif\"");
		}

        #endregion
	}
}
