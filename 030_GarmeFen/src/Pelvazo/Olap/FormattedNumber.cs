using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Pelvazo.Text;

namespace Pelvazo.Olap
{
	/// <summary>
	/// A multidimensional cube value with its associated format.
	/// </summary>
	/// <remarks>
	/// The FormattedValue property is the same as that of 
	/// Microsoft.AnalysisServices.IntCell or 
	/// Microsoft.AnalysisServices.AdomdClient.FormattedCell. It is a value like 
	/// "[$-409]$#,##0;($#,##0)" that tells you how values should be formatted. 
	/// Ideally, we would use this value in normal scenarios, but:
	/// <list bullet="bullet">
	/// <item>
	/// <description>It is implemented using an Excel API that is extremely slow.</description>
	/// </item>
	/// <item>
	/// <description>It is not always accurate: it apparently treats all negative numbers 
	/// as though they had "-" in front of them.</description>
	/// </item>
	/// <item>
	/// <description>For percentages, it multiplies by 100 and adds a "%" at the end, even
	/// though it is already multiplied and given a "%" value by Analysis Services.</description>
	/// </item>
	/// </list>
	/// <para>Although the formatted value given by AS is ordinarily not usable,
	/// it still makes a good fallback in the case where we cannot understand
	/// the format.</para>
	/// <para>The FormatString property gives the actual user-defined string that
	/// can be used to format a number under normal .NET rules. For example,
	/// <c>#,##0;(#,##0)</c> is such a string. Except for certain 
	/// unsupported cases (like D and Z), this string can be used to format
	/// numbers for user display following standard .NET rules.</para>
	/// <para>The Format property parses the Excel string into a standard format and provides
	/// some utility functions that may help you format and understand numbers
	/// like these--especially with respect to negative number and zeroes. 
	/// </para>
	/// <para>If the the .NET rules cause an error for the value, you can use the
	/// <see cref="NumberFormat.FormatValue(double)"/> method to fallback to
	/// a generic .NET format such as "N#". The FormatValue method is recommended
	/// even for FormattedNumbers because it will catch any 
	/// too-large magnitude exceptions. 
	/// </para>
	/// </remarks>
	[Serializable]
	[DebuggerDisplay("{FormattedValue} ({_numericValue})")]
	public struct FormattedNumber :
		IComparable<FormattedNumber>, IEquatable<FormattedNumber>, IXmlSerializable
	{
		double? _numericValue;
		string _formattedValue;

		readonly NumberFormat _format;
		readonly string _formatOverride;

		public FormattedNumber(double? numericValue, string formattedValue,
			NumberFormat format, string cubeFormatString,
			string formatOverride = null)
		{
			_numericValue = numericValue;
			_formattedValue = formattedValue;
			_format = format;
			_formatOverride = formatOverride;
			CubeFormatString = cubeFormatString;
		}

		/// <summary>
		/// Returns true if the value is negative in the sense that has the minus sign
		/// or that it would normally be negative (as in Accounting formats).
		/// </summary>
		public bool IsNegative => (IsRealNumber && NumericValue < 0) || _numericValue == double.NegativeInfinity;

		/// <summary>
		/// The numeric portion of the FormattedNumber. In Excel terms, the value 
		/// of a cell. 1, 2.34, etc.
		/// </summary>
		public double NumericValue
		{
			get
			{
				if (!IsRealNumber)
					throw new InvalidOperationException("FormattedNumber has no value");

				return _numericValue.Value;
			}
		}

		/// <summary>
		/// Unlike NumericValue, this skips the IsRealNumber check and throws only when there is no
		/// value at all.
		/// </summary>
		public double RawNumericValue => _numericValue.Value;

		/// <summary>
		/// The string from Analysis Services (like $2,345) that you may decide
		/// to use as an alternative to the default .NET formatting
		/// together with the value defined by the format string.
		/// </summary>
		/// <remarks>
		/// This value is not legal for formatting within .NET. For example, it
		/// may be parenthesized like ($1,234) to denote negative values, and it
		/// is always multiplied by 100 for percentages. The values in this
		/// string are valid in the context of Analysis Services only.
		/// </remarks>
		public string FormattedValue => _formattedValue;

		public NumberFormat Format => _format;

		/// <summary>
		/// A non-null override always takes priority over the parsed format's string.
		/// </summary>
		public string FormatString => _formatOverride ?? Format.FormatString;

		public string CubeFormatString { get; }


		/// <summary>
		/// These attributes let nullable analysis treat _numericValue as set after the check
		/// succeeds.
		/// </summary>
		[MemberNotNullWhen(true, nameof(_numericValue))]
		public bool HasNumericValue => _numericValue.HasValue;

		[MemberNotNullWhen(false, nameof(_numericValue))]
		public bool IsValueNull => !_numericValue.HasValue;

		[MemberNotNullWhen(true, nameof(_numericValue))]
		public bool IsRealNumber => FormattedNumberFactory.IsRealNumber(_numericValue);


		public override string ToString()
		{
			return FormattedValue;
		}

		public int CompareTo(FormattedNumber other)
		{
			// An absent value compares as NaN, which double.CompareTo ranks below every number and
			// equal to another NaN, so empty values sort first.
			return _numericValue.GetValueOrDefault(double.NaN).CompareTo(other._numericValue.GetValueOrDefault(double.NaN));
		}

		public static bool operator <(FormattedNumber number1, FormattedNumber number2)
		{
			return number1.CompareTo(number2) < 0;
		}

		public static bool operator >(FormattedNumber number1, FormattedNumber number2)
		{
			return number1.CompareTo(number2) > 0;
		}

		public override bool Equals(object obj)
		{
			if (obj is FormattedNumber)
			{
				FormattedNumber comered = (FormattedNumber) obj;
				return Equals(comered);
			}

			return false;
		}

		public override int GetHashCode()
		{
			// This matches Equals: an absent number hashes its display text, so two equal empty
			// values get the same hash.
			return _numericValue.HasValue ? _numericValue.GetHashCode() : (FormattedValue?.GetHashCode() ?? 0);
		}

		public bool Equals(FormattedNumber other)
		{
			// Two values without numbers compare by their display text alone.
			if (!_numericValue.HasValue && !other._numericValue.HasValue)
				return FormattedValue == other.FormattedValue;

			// GetValueOrDefault turns an absent value into 0, so the HasValue check keeps an empty
			// value from equalling a real zero.
			return _numericValue.GetValueOrDefault() == other._numericValue.GetValueOrDefault() &&
				_numericValue.HasValue == other._numericValue.HasValue;
		}

		public static bool operator ==(FormattedNumber number1, FormattedNumber number2)
		{
			return number1.Equals(number2);
		}

		public static bool operator !=(FormattedNumber number1, FormattedNumber number2)
		{
			return !number1.Equals(number2);
		}

		/// <summary>
		/// This throws through NumericValue when the value is not a real number, so check
		/// IsRealNumber before converting.
		/// </summary>
		public static implicit operator Double(FormattedNumber formattedNumber)
		{
			return formattedNumber.NumericValue;
		}

		public static implicit operator FormattedNumber(Double number)
		{
			return FormattedNumberFactory.Create(number, NumberFormat.General, "General");
		}

		public XmlSchema GetSchema()
		{
			return null; // Not used for attributes
		}

		public void ReadXml(XmlReader reader)
		{
			// The attribute format is:
			// 
			// Value="1.64792176039342E+16" FormattedValue="1,647,921,760,393,420.00" 

			string value = reader["Value"];
			// A missing or empty Value attribute leaves the current numeric value unchanged.
			if (value.IsNotEmpty())
				_numericValue = Double.Parse(value, CultureInfo.InvariantCulture);

			// Only the number and display text take part in XML; the format, the override and the
			// cube format string are neither read nor written.
			_formattedValue = reader["FormattedValue"];
		}

		public void WriteXml(XmlWriter writer)
		{
			// The attribute format is:
			//
			// Value="1.64792176039342E+16" FormattedValue="1,647,921,760,393,420.00" 

			if (_numericValue.HasValue)
				writer.WriteAttributeString("Value", _numericValue.Value.ToString("r", CultureInfo.InvariantCulture));

			if (_formattedValue.IsNotEmpty())
				writer.WriteAttributeString("FormattedValue", _formattedValue);

		}

		/// <summary>
		/// This has no number and empty text, so it never equals Zero: their HasValue differs.
		/// </summary>
		public static FormattedNumber Empty => new FormattedNumber(null, string.Empty, null, null);

		public static FormattedNumber Zero => FormattedNumberFactory.Create(0, NumberFormat.General, "General");
	}
}
