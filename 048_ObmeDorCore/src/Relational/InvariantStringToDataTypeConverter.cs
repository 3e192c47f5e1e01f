using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Logging;
using ObmeDor.SummaryModel;
using DateTimeIsNotWholeDayException = ObmeDor.SqlGraph.DataTypes.DateTimeIsNotWholeDayException;
using Pelvazo.Text;

namespace ObmeDor.Core.Relational
{
	/// <summary>
	/// Class that converts values from strings to specific <see cref="DataType"/> in an invariant culture.
	/// </summary>
	/// <seealso cref="ObmeDor.Core.Relational.IInvariantStringToDataTypeConverter" />
	[SingleInstance(As = new Type[] { typeof(IInvariantStringToDataTypeConverter) })]
	public class InvariantStringToDataTypeConverter : IInvariantStringToDataTypeConverter
	{
		/// <inheritdoc/>
		public object? ConvertValue(DataType dataType, string invariantValue)
		{
			// The lambdas are matched by position to the DataType cases, so their order must
			// follow Match's parameter order. A picklist parses by its kind, either as plain text
			// or as an integer.
			return dataType.Match<object?>(
				_ => ParseInteger(invariantValue),
				_ => invariantValue,
				_ => ParseDateTime(invariantValue),
				_ => ParseDecimal(invariantValue),
				_ => ConvertToByteArray(invariantValue),
				_ => bool.Parse(invariantValue),
				_ => ParseDate(invariantValue),
				picklistDataType => picklistDataType.MatchKind(() => invariantValue, () => ParseInteger(invariantValue)));
		}

		/// <summary>
		/// Parses an integer of <see cref="long"/> format, with additional logic for converting implicitly between boolean and decimal.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The value parsed via the clr.</returns>
		private static object ParseInteger(string value)
		{
			try
			{
				// Tries a long first. On a format error it then tries a boolean giving 1 or 0,
				// then a decimal with no fractional part, so "5.0" gives 5 and "5.5" rethrows the
				// first error.
				return long.Parse(value, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				try
				{
					// The boolean branch returns a boxed int, not a long, so callers may receive
					// either type.
					return bool.Parse(value) ? 1 : 0;
				}
				catch (FormatException)
				{
				}

				try
				{
					var exact = decimal.Parse(value, CultureInfo.InvariantCulture);
					// The cast cuts the fraction toward zero and can overflow for very large
					// decimals; only an exact round trip is accepted.
					var rounded = (long)exact;
					if (rounded == exact)
					{
						return rounded;
					}
				}
				catch (FormatException)
				{
				}

				throw;
			}
		}

		/// <summary>
		/// Parses a decimal value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The decimal value.</returns>
		private static object ParseDecimal(string value)
		{
			try
			{
				// A value too large for decimal falls back to SqlDecimal, whose wider range is
				// returned as text rather than as a number.
				return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			catch (OverflowException)
			{
				return SqlDecimal.Parse(value).ToString();
			}
			catch (FormatException)
			{
				try
				{
					// "true" and "false" map to 1 and 0 as decimals.
					return bool.Parse(value) ? 1m : 0m;
				}
				catch (FormatException)
				{
				}

				throw;
			}
		}

		/// <summary>
		/// Converts the string to byte array.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>A byte array.</returns>
		private static byte[] ConvertToByteArray(string value) => ToBytes(value);

		/// <summary>
		/// Convert to bytesource.
		/// </summary>
		/// <param name="hex">The hex.</param>
		private static byte[] ToBytes(string hex)
		{
			// An optional 0x or 0X prefix is removed before hex parsing, so "0x0A" and "0A" give
			// the same bytes.
			if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			{
				hex = hex.Substring(2);
			}

			return SoapHexBinary.Parse(hex).Value;
		}

		/// <summary>
		/// Parses a date value from string (with logic to convert decimals to dates).
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>A date.</returns>
		private static DateTime ParseDate(string value)
		{
			var date = ParseDateTime(value);
			// A date must fall at midnight; any time part is rejected rather than cut off.
			if (date.TimeOfDay != TimeSpan.Zero)
			{
				throw new DateTimeIsNotWholeDayException();
			}

			return date;
		}

		/// <summary>
		/// Parses a datetime from string.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>A datetime.</returns>
		private static DateTime ParseDateTime(string value)
		{
			// RoundtripKind keeps the kind given in the text, so a trailing Z stays UTC instead of
			// being moved to local time.
			return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
	}
}
