/*
 * Exercises number formatting. It covers mapping MDX format names to NumberFormat objects and
 * back, and appending a display-unit suffix to custom .NET format strings. It also writes a
 * NumberFormat as XML attributes, reads it back with a plain XmlSerializer, and parses format
 * names into format kinds.
 */
using System.Xml.Serialization;
using Pelvazo.Olap;
using Pelvazo.Query;
using Pelvazo.Serialization;
using Xunit;

namespace Pelvazo.Query.Tests
{
	public class NumberFormatTests
	{
		[Fact]
		public void MdxFormatNamesMapToFormatsAndBack()
		{
			Assert.Equal(NumberFormatType.Percent, MdxFormatString.ToNumberFormat("Percent").FormatType);
			// "Fixed" and "Standard" both read as Number, which is written back as "Standard".
			Assert.Equal("Standard", MdxFormatString.ToMdxFormatString(MdxFormatString.ToNumberFormat("Fixed")));
			// Names with a one-to-one mapping, such as "Yes/No", and custom patterns come back
			// unchanged, unlike "Fixed".
			Assert.Equal("Yes/No", MdxFormatString.ToMdxFormatString(MdxFormatString.ToNumberFormat("Yes/No")));
			Assert.Equal("#,##0.0", MdxFormatString.ToMdxFormatString(MdxFormatString.ToNumberFormat("#,##0.0")));
		}

		[Fact]
		public void DisplayUnitIsWrittenAfterEachSectionOfACustomFormatOnly()
		{
			var format = "#,##0;(#,##0)".AddDisplayUnitsToFormatString("K");

			// -1500 takes the second section, so the parentheses and the suffix both come from
			// that section. The invariant culture fixes the group separator as a comma.
			Assert.Equal("(1,500)K", (-1500.0).ToString(format, System.Globalization.CultureInfo.InvariantCulture));
			// A standard format cannot carry the literal and stays as it is.
			Assert.Equal("n", "n".AddDisplayUnitsToFormatString("K"));
		}

		[Fact]
		public void DisplayFormatIsSavedAsAttributesAndReadBack()
		{
			var format = new NumberFormat { FormatType = NumberFormatType.Currency, NumberDecimalDigits = 1, CurrencySymbol = "€", DisplayUnits = DisplayUnitType.Thousands, HasRedNegatives = true };

			var element = format.Serialize(new XmlSerializerNamespaces(), "ChartDisplayFormat");
			// This is read with an ordinary XmlSerializer under the same root name, so the element
			// that Serialize produces must be what that serializer expects.
			var read = (NumberFormat)new XmlSerializer(typeof(NumberFormat), new XmlRootAttribute("ChartDisplayFormat")).Deserialize(element.CreateReader());

			Assert.True(element.HasAttributes);
			// Currency with one decimal digit reads back as the standard format string "C1".
			Assert.Equal("C1", read.FormatString);
			Assert.Equal("€", read.CurrencySymbol);
			Assert.Equal(DisplayUnitType.Thousands, read.DisplayUnits);
			Assert.True(read.HasRedNegatives);
		}

		[Fact]
		public void ParsedNamesGiveTheirKindAndOtherTextACustomFormat()
		{
			Assert.Equal(NumberFormatType.Scientific, NumberFormat.ParseNumberFormat("scientific").FormatType);
			// An empty name gives the Cube kind, not Custom.
			Assert.Equal(NumberFormatType.Cube, NumberFormat.ParseNumberFormat("").FormatType);
			var custom = NumberFormat.ParseNumberFormat(NumberFormat.Percent.FormatStringForCustom);
			Assert.Equal(NumberFormatType.Custom, custom.FormatType);
			// Replace keeps the check independent of cultures that use a comma as the decimal
			// separator.
			Assert.Equal("12.50%", custom.FormatValue(0.125).Replace(',', '.'));
		}
	}
}
