/*
 * Builds a fixed catalogue of Open Sans web fonts, one for each pairing of the five weights with
 * the seven Unicode subsets (35 fonts), each offering a single WOFF2 format whose bytes are read
 * from an embedded assembly resource. The list is created on first access to AllFonts and cached.
 * GetFont looks a format up by id in a dictionary that FontFormats rebuilds from AllFonts on every
 * call.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Fonts;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Fonts
{

	[SingleInstance(As = new[] { typeof(IFontSource) })]
	public class OpenSansFontSource : IFontSource
	{

		public IEnumerable<IFont> AllFonts => _fonts.Value;

		// ToDictionary throws on duplicate ids, so each weight and subset pair must produce a
		// distinct id, as CreateFormatId does.
		private IDictionary<string, IFontFormat> FontFormats => AllFonts
			.SelectMany(font => font.Formats)
			.ToDictionary(format => format.Id);

		public IFontFormat GetFont(string id) => FontFormats.GetOrDefault(id);

		// Each key is used in the resource id and the local name; each value pairs a CSS
		// font-style with a numeric font-weight.
		private static readonly IDictionary<string, FontCssStyle> FontWeightCssStyleDefinitions = new Dictionary<string, FontCssStyle>
		{
			{"Regular", new FontCssStyle("normal", "400")},
			{"Light", new FontCssStyle("normal", "300")},
			{"SemiBold", new FontCssStyle("normal", "600")},
			{"Bold", new FontCssStyle("normal", "700")},
			{"ExtraBold", new FontCssStyle("normal", "800")}
		};

		private static readonly IDictionary<string, string[]> UnicodeRangeDefinitions = new Dictionary<string, string[]>
		{
			{"CyrillicExt", new []{ "U+0460-052F", "U+1C80-1C88", "U+20B4", "U+2DE0-2DFF", "U+A640-A69F", "U+FE2E-FE2F"}},
			{"Cyrillic", new []{ "U+0400-045F", "U+0490-0491", "U+04B0-04B1", "U+2116"}},
			{"GreekExt", new []{ "U+1F00-1FFF"}},
			{"Greek", new []{ "U+0370-03FF"}},
			{"Vietnamese", new []{ "U+0102-0103", "U+0110-0111", "U+0128-0129", "U+0168-0169", "U+01A0-01A1", "U+01AF-01B0", "U+1EA0-1EF9", "U+20AB"}},
			{"LatinExt", new []{ "U+0100-024F", "U+0259", "U+1E00-1EFF", "U+2020", "U+20A0-20AB", "U+20AD-20CF", "U+2113", "U+2C60-2C7F", "U+A720-A7FF"}},
			{"Latin", new []{ "U+0000-00FF", "U+0131", "U+0152-0153", "U+02BB-02BC", "U+02C6", "U+02DA", "U+02DC", "U+2000-206F", "U+2074", "U+20AC", "U+2122", "U+2191", "U+2193", "U+2212", "U+2215", "U+FEFF", "U+FFFD"}},
		};

		// Lazy's default mode is thread-safe. Weights form the outer loop and subsets the inner
		// one, so all seven Regular fonts come before the Light ones.
		private readonly System.Lazy<IReadOnlyList<IFont>> _fonts = new System.Lazy<IReadOnlyList<IFont>>(() =>
			FontWeightCssStyleDefinitions.Keys
				.SelectMany(fontWeightKey => UnicodeRangeDefinitions.Keys
						.Select(unicodeRangeKey => (IFont) CreateFont(fontWeightKey, unicodeRangeKey)))
				.ToList());

		private static IFont CreateFont(string fontWeightKey, string unicodeRangeKey)
		{
			var fontCssStyle = FontWeightCssStyleDefinitions[fontWeightKey];
			var unicodeRange = UnicodeRangeDefinitions[unicodeRangeKey];
			var formats = new[] { new Woff2Format(CreateFormatId(fontWeightKey, unicodeRangeKey)) };
			var localNames = new[] { $"Open Sans {fontWeightKey}" };

			return new OpenSansFont(fontCssStyle, unicodeRange, formats, localNames);
		}

		// For example, ("Bold", "Greek") gives "OpenSansBold-Greek", and Woff2Format.Id turns that
		// into "OpenSansBold-Greek.woff2".
		private static string CreateFormatId(string fontWeightKey, string unicodeRangeKey) => "OpenSans" + fontWeightKey + "-" + unicodeRangeKey;

		private class OpenSansFont : IFont
		{

			public string FontFamily => "Open Sans";

			public OpenSansFont(FontCssStyle fontCssStyle, IEnumerable<string> unicodeRange, IEnumerable<IFontFormat> formats, IEnumerable<string> localNames)
			{
				FontCssStyle = fontCssStyle;
				UnicodeRange = unicodeRange;
				Formats = formats;
			}

			public FontCssStyle FontCssStyle { get; }
			public IEnumerable<IFontFormat> Formats { get; }
			public IEnumerable<string> UnicodeRange { get; }

		}

		private class Woff2Format : IFontFormat
		{

			private readonly string _fontResourceName;

			public Woff2Format(string fontResourceName)
			{
				_fontResourceName = fontResourceName;
			}

			/// <summary>
			/// Serves both as the lookup key for GetFont and as the suffix of the embedded resource
			/// name that DataStream opens.
			/// </summary>
			public string Id => _fontResourceName + "." + Format;
			/// <summary>
			/// Nested type's Namespace is the enclosing one, e.g.
			/// "Pelvazo.Web.Core.Fonts.OpenSansBold-Greek.woff2". GetManifestResourceStream returns
			/// null when no resource has that name.
			/// </summary>
			public Stream DataStream => GetType().Assembly.GetManifestResourceStream(GetType().Namespace + "." + Id);
			/// <summary>
			/// Appended to the resource name in Id, so it must match the extension of the embedded
			/// files.
			/// </summary>
			public string Format => "woff2";
			public string MimeType => "font/woff2";

		}
	}
}
