using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Pelvazo.Olap
{
	/// <summary>
	/// How numbers are shown: a kind of format (cube's own, general, number, currency, percent, ...)
	/// with its decimals, currency symbol, display units and red negatives, or a custom .NET format
	/// string. Written as attributes of its element.
	/// </summary>
	[Serializable]
	public class NumberFormat : ICloneable
	{
		private const int DefaultDecimalDigits = 2;

		[XmlAttribute]
		public NumberFormatType FormatType { get; set; }

		[XmlAttribute]
		public string CustomFormat { get; set; }

		[XmlAttribute]
		public int NumberDecimalDigits { get; set; } = DefaultDecimalDigits;

		/// <summary>
		/// Null: the culture's currency symbol.
		/// </summary>
		[XmlAttribute]
		public string CurrencySymbol { get; set; }

		[XmlAttribute]
		public DisplayUnitType DisplayUnits { get; set; } = DisplayUnitType.None;

		[XmlAttribute]
		public bool HasRedNegatives { get; set; }

		/// <summary>
		/// The unit text shown after a number scaled by DisplayUnits (see DisplayUnit.StringValue).
		/// </summary>
		[XmlIgnore]
		public string DisplayUnitString => DisplayUnit.StringValue(DisplayUnits);

		/// <summary>
		/// The cube's own format (the format string the server sends).
		/// </summary>
		public static NumberFormat Cube => new NumberFormat { FormatType = NumberFormatType.Cube };

		public static NumberFormat General => new NumberFormat { FormatType = NumberFormatType.General };

		public static NumberFormat Percent => new NumberFormat { FormatType = NumberFormatType.Percent };

		/// <summary>
		/// Takes the format of the enclosing level (e.g. the grid's default).
		/// </summary>
		public static NumberFormat Inherit => new NumberFormat { FormatType = NumberFormatType.Inherit };

		/// <summary>
		/// The .NET format string for the kind of format; null for the kinds that take their format
		/// from elsewhere (cube, unknown, inherit).
		/// </summary>
		[XmlIgnore]
		public string FormatString
		{
			get
			{
				var digits = NumberDecimalDigits.ToString(CultureInfo.InvariantCulture);
				switch (FormatType)
				{
					case NumberFormatType.General:
						return "G";
					case NumberFormatType.Number:
						return "N" + digits;
					case NumberFormatType.Currency:
					case NumberFormatType.Accounting:
						return "C" + digits;
					case NumberFormatType.Percent:
						return "P" + digits;
					case NumberFormatType.Scientific:
						return "E" + digits;
					case NumberFormatType.Custom:
						return CustomFormat;
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// FormatString as a composite format of one value ("{0:N2}").
		/// </summary>
		[XmlIgnore]
		public string StringFormatString => FormatString == null ? "{0}" : "{0:" + FormatString + "}";

		/// <summary>
		/// The format written out as a custom .NET pattern, the starting point when the user switches
		/// to a custom format; ParseNumberFormat reads it back as a custom format.
		/// </summary>
		[XmlIgnore]
		public string FormatStringForCustom
		{
			get
			{
				var decimals = NumberDecimalDigits > 0 ? "." + new string('0', NumberDecimalDigits) : string.Empty;
				var currency = CurrencySymbol ?? CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
				switch (FormatType)
				{
					case NumberFormatType.Number:
						return "#,##0" + decimals;
					case NumberFormatType.Currency:
						return currency + "#,##0" + decimals;
					case NumberFormatType.Accounting:
						return currency + "#,##0" + decimals + ";(" + currency + "#,##0" + decimals + ")";
					case NumberFormatType.Percent:
						return "0" + decimals + "%";
					case NumberFormatType.Scientific:
						return "0" + decimals + "E+000";
					case NumberFormatType.Custom:
						return CustomFormat;
					case NumberFormatType.General:
						return "General";
					default:
						return string.Empty;
				}
			}
		}

		/// <summary>
		/// Reads a format: the name of a kind of format (as the format menus give it, any case), or else a
		/// custom .NET format string. Null or empty gives the cube's format.
		/// </summary>
		public static NumberFormat ParseNumberFormat(string format)
		{
			if (string.IsNullOrEmpty(format))
			{
				return Cube;
			}

			if (Enum.TryParse(format, true, out NumberFormatType type) && Enum.IsDefined(typeof(NumberFormatType), type)
				&& !int.TryParse(format, out _))
			{
				return new NumberFormat { FormatType = type };
			}

			return new NumberFormat { FormatType = NumberFormatType.Custom, CustomFormat = format };
		}

		/// <summary>
		/// Reads display units by name (any case) or number; anything else gives none.
		/// </summary>
		public static DisplayUnitType ParseDisplayUnitFormat(string format) =>
			Enum.TryParse(format, true, out DisplayUnitType units) && Enum.IsDefined(typeof(DisplayUnitType), units)
				? units
				: DisplayUnitType.None;

		/// <summary>
		/// Formats a value with FormatString; a value the format cannot show (a bad custom string, a
		/// magnitude too large) falls back to the general number format.
		/// </summary>
		public string FormatValue(double value)
		{
			try
			{
				return value.ToString(FormatString ?? "G", CultureInfo.CurrentCulture);
			}
			catch (FormatException)
			{
				return value.ToString("N", CultureInfo.CurrentCulture);
			}
		}

		public object Clone() => MemberwiseClone();

		public override string ToString() => FormatType == NumberFormatType.Custom ? CustomFormat : FormatType.ToString();
	}
}
