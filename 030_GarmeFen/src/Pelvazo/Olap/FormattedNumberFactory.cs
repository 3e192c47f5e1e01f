/*
 * Builds FormattedNumber values that pair a raw number or date with its display text, the chosen
 * NumberFormat and the cube's format string. The public Create overloads parse the cube format
 * string and then either keep the text the cube already produced (General format) or format the
 * value locally through StringFormat. StringFormat scales real numbers by display units via
 * AdjustValue and turns format errors into a LocalizedException. For a General format,
 * CreateFromCubeFormat goes through CreateCubeFormattedNumber instead. That method turns the cube
 * language LCID into a culture and may reformat the value with the current culture's number layout
 * but the cube culture's currency symbol and patterns.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Resources.Olap;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Text;

namespace Pelvazo.Olap;

public static class FormattedNumberFactory
{
	/// <summary>
	/// Creates a FormattedNumber from cube based on desired format, cube format string and cube formatted value.
	/// </summary>
	public static FormattedNumber CreateFromCube(double? value, string cubeFormattedValue, NumberFormat desiredFormat, string cubeFormatString)
	{
		// The result stores the parsed format's FormatString rather than the raw cubeFormatString
		// text.
		NumberFormat cubeNumberFormat = cubeFormatString.ToNumberFormat();
		// If the desired format is just 'General', default to the cube formatted value
		if (desiredFormat.FormatType == NumberFormatType.General)
			return new FormattedNumber(value, cubeFormattedValue, desiredFormat, cubeNumberFormat.FormatString);
		// A non-General desired format ignores cubeFormattedValue and formats the number locally.
		return Create(value, desiredFormat, cubeNumberFormat.FormatString);
	}

	public static FormattedNumber Create(double? value, NumberFormat desiredFormat, string cubeFormatString = null)
	{
		NumberFormat cubeNumberFormat = cubeFormatString.ToNumberFormat();
		// For General, the General format strings are used, but the desired format's display units
		// and type still decide whether the value is scaled.
		if (desiredFormat.FormatType == NumberFormatType.General)
			return new FormattedNumber(value, StringFormat(NullFormatProvider.Instance,
				NumberFormat.General.StringFormatString,
				NumberFormat.General.FormatString,
				value,
				desiredFormat.DisplayUnits,
				desiredFormat.FormatType), desiredFormat, cubeNumberFormat.FormatString);
		return new FormattedNumber(value, StringFormat(NullFormatProvider.Instance,
			desiredFormat.StringFormatString,
			desiredFormat.FormatString,
			value,
			desiredFormat.DisplayUnits,
			desiredFormat.FormatType), desiredFormat, cubeNumberFormat.FormatString);
	}

	/// <summary>
	/// Dates never carry a numeric value, so each branch passes null as the number.
	/// </summary>
	public static FormattedNumber Create(DateTime date, string cubeFormattedValue, string formatString, NumberFormat desiredFormat, string cubeFormatString)
	{
		NumberFormat cubeNumberFormat = cubeFormatString.ToNumberFormat();

		switch (desiredFormat.FormatType)
		{
			// General keeps the cube's own text and forwards formatString, turning null into an
			// empty string.
			case NumberFormatType.General:
				return new FormattedNumber(null, cubeFormattedValue, desiredFormat, cubeNumberFormat.FormatString, formatString ?? string.Empty);
			case NumberFormatType.DateTime:
				// Unlike the numeric path, this uses the current formatting culture; StringFormat
				// passes the boxed DateTime through unscaled because IsRealNumber is false for it.
				return new FormattedNumber(null, StringFormat(CurrentCultures.Formatting,
					desiredFormat.StringFormatString,
					desiredFormat.FormatString,
					date,
					desiredFormat.DisplayUnits,
					desiredFormat.FormatType), desiredFormat, cubeNumberFormat.FormatString);
			// Any other format type yields a result with no formatted text.
			default:
				return new FormattedNumber(null, null, desiredFormat, cubeNumberFormat.FormatString); 
		}
	}


	internal static FormattedNumber CreateFromCubeFormat(double? value, [CanBeNull] string cubeFormattedValue,
		string formatString, string cubeLanguage, NumberFormat desiredFormat, string cubeFormatString)
	{
		// For a non-General format, the cube text, formatString and cubeLanguage are all dropped.
		if (desiredFormat.FormatType != NumberFormatType.General)
			return Create(value, desiredFormat, cubeFormatString);

		return CreateCubeFormattedNumber(value, cubeFormattedValue, formatString, cubeLanguage,
			desiredFormat, cubeFormatString);
	}

	private static FormattedNumber CreateCubeFormattedNumber(double? value, [CanBeNull] string formattedValue, [CanBeNull] string formatString,
		[CanBeNull] string cubeLanguage, NumberFormat desiredFormat, string cubeFormatString)
	{
		// cubeCulture falls back to the current formatting culture when cubeLanguage is not an
		// integer or is not a known LCID.
		CultureInfo cultureInfo = CurrentCultures.Formatting;
		CultureInfo? parsedCubeCulture;
		CultureInfo cubeCulture = TryParseCulture(cubeLanguage, out parsedCubeCulture)
			? parsedCubeCulture ?? cultureInfo
			: cultureInfo;

		// numberFormat only supplies the cube FormatString for the result; otherNumberFormat,
		// built from the override formatString, becomes the result's format. Both take the cube
		// culture's currency symbol.
		NumberFormat numberFormat = CubeNumberFormat(cubeFormatString, cubeCulture);
		NumberFormat otherNumberFormat = CubeNumberFormat(formatString, cubeCulture);

		//OverridenFormatSupportsDisplayUnits = Is there an override and does the overridden FormatType support displayunits?
		bool overridenFormatSupportsDisplayUnits = DisplayUnit.NumberFormatSupportsDisplayUnits(otherNumberFormat.FormatType) &&
			(desiredFormat.DisplayUnits != DisplayUnitType.None);

		// CalculationCurrencySetting is specified and desired formatted value for cube is in another currency
		if (parsedCubeCulture != null)
		{
			// If there are display units, these are not displayed from beforehand so force recalculation
			// Also recalculate if desired formatted value contains a different amount of currency values so the right currency symbol is shown
			if (overridenFormatSupportsDisplayUnits || parsedCubeCulture.LCID != cultureInfo.LCID || formattedValue == null)
			{
				// Reformatting needs a usable number, so a null or NaN value keeps the existing
				// text, which may itself be null. When reformatting happens, the value is first
				// scaled by the desired display units, and the display unit string is appended to
				// the format.
				formattedValue = value == null || double.IsNaN(value.Value)
					? formattedValue
					: GetCubeFormattedValue(cultureInfo, parsedCubeCulture, AdjustValue(value, desiredFormat.DisplayUnits, desiredFormat.FormatType).Value,
						otherNumberFormat.FormatString, desiredFormat.DisplayUnitString);
			}
		}

		//Use desiredFormat.DisplayUnits only if cubeFormatString isn't overriden
		if (!string.IsNullOrWhiteSpace(formatString) && parsedCubeCulture != null)
			otherNumberFormat.DisplayUnits = desiredFormat.DisplayUnits;

		// Red negatives are copied from the desired format only while the switch is enabled.
		if (CoreSwitch.RedNegativeNumberFormatting.Enabled) {
			otherNumberFormat.HasRedNegatives = desiredFormat.HasRedNegatives;
		}

		// The result carries both the cube format string and the override format string.
		return new FormattedNumber(value, formattedValue, otherNumberFormat, numberFormat.FormatString, otherNumberFormat.FormatString);
	}

	/// <summary>
	/// Parses a format string and overwrites its currency symbol with the given culture's symbol.
	/// </summary>
	private static NumberFormat CubeNumberFormat(string cubeFormatString, CultureInfo formattingCulture)
	{
		NumberFormat numberFormat = cubeFormatString.ToNumberFormat();
		numberFormat.CurrencySymbol = formattingCulture.NumberFormat.CurrencySymbol;
		return numberFormat;
	}

	/// <summary>
	/// Returns true only when cubeLanguage parses as an int and GetCultureInfo accepts it. For
	/// example, "abc" or an unknown LCID, which throws an ArgumentException that is caught, gives
	/// false and null.
	/// </summary>
	private static bool TryParseCulture(string cubeLanguage, out CultureInfo? cubeCulture)
	{
		if (int.TryParse(cubeLanguage, out int cubeLcid))
		{
			try
			{
				cubeCulture = CultureInfo.GetCultureInfo(cubeLcid);
				return true;
			}
			catch (ArgumentException) { }
		}
		cubeCulture = null;
		return false;
	}

	private static string GetCubeFormattedValue(CultureInfo currentCulture, CultureInfo cubeCulture, double value, string cubeFormatString, string displayUnitString)
	{
		NumberFormatInfo cubeNumberFormat = GetCubeNumberFormat(currentCulture, cubeCulture);
		// The Pelvazo format is converted to a .NET format string before the display unit string
		// is appended.
		var netFormatString = cubeFormatString.ConvertToDotNetFormatString().AddDisplayUnitsToFormatString(displayUnitString);

		return value.ToString(netFormatString, cubeNumberFormat);
	}

	private static NumberFormatInfo GetCubeNumberFormat(CultureInfo currentCulture, CultureInfo cubeCulture)
	{
		// Cloning gives a writable copy, because a culture's NumberFormat can be read-only. The
		// current culture's separators are kept; only the currency symbol and its two patterns
		// come from the cube culture.
		var cubeFormat = (NumberFormatInfo)currentCulture.NumberFormat.Clone();    // Using properties of current culture, currency symbol is overridden
		cubeFormat.CurrencySymbol = cubeCulture.NumberFormat.CurrencySymbol;
		cubeFormat.CurrencyNegativePattern = cubeCulture.NumberFormat.CurrencyNegativePattern;
		cubeFormat.CurrencyPositivePattern = cubeCulture.NumberFormat.CurrencyPositivePattern;
		return cubeFormat;
	}

	/// <summary>
	/// NaN, infinity and non-doubles such as dates are passed on unscaled. A bad format string
	/// becomes a LocalizedException that names the Pelvazo format, not the .NET one.
	/// </summary>
	private static string StringFormat(IFormatProvider formatProvider, string stringFormatString, string pelvazoFormatString, object value, DisplayUnitType displayUnits, NumberFormatType type)
	{
		// Only a boxed finite double is scaled, so the cast to double? cannot fail.
		object adjustedValue = IsRealNumber(value)
			? AdjustValue((double?)value, displayUnits, type)
			: value;
		try
		{
			return string.Format(formatProvider, stringFormatString, adjustedValue);
		}
		catch (FormatException formatException)
		{
			// The technical message is fixed English text, while the user-facing message is
			// localized; both name the Pelvazo format string.
			var technicalMessage = "Invalid number format: " + pelvazoFormatString;
			var errorMessage = FormattedNumberText.Error_InvalidNumberFormat.FormatWith(pelvazoFormatString);
			throw new LocalizedException(technicalMessage, errorMessage, errorMessage, formatException);
		}
	}

	/// <summary>
	/// A non-null input gives a non-null result, which lets callers use .Value on the result
	/// without a null check.
	/// </summary>
	[return: NotNullIfNotNull("value")]
	private static double? AdjustValue(double? value, DisplayUnitType displayUnits, NumberFormatType type)
	{
		// NaN, infinity, null and format types without display unit support come back unchanged.
		if (!IsRealNumber(value) || !DisplayUnit.NumberFormatSupportsDisplayUnits(type))
			return value;

		return DisplayUnit.AdjustValueForUnits(value, displayUnits);
	}

	/// <summary>
	/// Only a double matches the pattern, so a boxed int such as 5 or a DateTime gives false, as do
	/// NaN and either infinity.
	/// </summary>
	public static bool IsRealNumber([NotNullWhen(true)] object? value)
	{
		return value is double dValue && !double.IsNaN(dValue) && !double.IsInfinity(dValue);
	}
}
