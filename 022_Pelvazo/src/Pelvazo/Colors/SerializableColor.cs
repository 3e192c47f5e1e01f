/*
 * A nullable color that XmlSerializer can store. Color is ignored and the value travels as the
 * HtmlColor text, with no color written as an empty string and empty text read back as no color.
 */
#region

using System;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;
using Pelvazo.Utilities;

#endregion

namespace Pelvazo.Colors {
	[Serializable]
	[DebuggerDisplay("{Color}")]
	public class SerializableColor {
		public SerializableColor() {}

		public SerializableColor(Color? color) {
			_color = color;
		}

		public SerializableColor(string htmlColor) {
			_color = String.IsNullOrEmpty(htmlColor) ? null : (Color?)ColorTranslator.FromHtml(htmlColor);
		}

		[XmlIgnore]
		public Color? Color {
			get { return _color; }
			set { _color = value; }
		}

		public string HtmlColor {
			get {
				if (!_color.HasValue)
					return String.Empty;
				// ColorTranslator.ToHtml gives a name for known colors and #RRGGBB otherwise, so
				// alpha is not kept.
				return ColorTranslator.ToHtml(_color.Value);
			}
			set { _color = String.IsNullOrEmpty(value) ? null : (Color?)ColorTranslator.FromHtml(value); }
		}

		Color? _color;
	}
}
