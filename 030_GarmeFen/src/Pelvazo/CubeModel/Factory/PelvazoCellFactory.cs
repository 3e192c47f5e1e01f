/*
 * Turns a raw cell value into a PelvazoCell by using its XSD type name to decide whether to parse
 * it as a double, as a date-time, or not at all. The type checks ignore case and are false for an
 * empty type name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GarmeFen.Core.Cultures;
using Pelvazo.Text;


namespace Pelvazo.CubeModel.Factory
{
    public class PelvazoCellFactory
    {
        /// <summary>
        /// Values of any other type are dropped, leaving only the formatted text. When the parsed
        /// value, the formatted value and the properties are all null, the shared PelvazoCell.Null
        /// is returned. Otherwise a missing formatted value becomes an empty string.
        /// </summary>
        public PelvazoCell Create(string value, string xsdType, string formattedValue, IDictionary<string, string> properties = null)
        {
            var v = IsNumericType(xsdType) ? (object)ParseDouble(value) : (IsDateTimeType(xsdType) ? ParseDateTime(value) : default(DateTime?));
            return v == null && formattedValue == null && properties == null ? PelvazoCell.Null : new PelvazoCell(v, formattedValue ?? String.Empty, properties);
        }

        private static readonly HashSet<string> XsdNumericType = new HashSet<string>(new[] {
            "decimal", 
            "byte", 
            "short", 
            "int",
            "integer", 
            "long", 
            "float", 
            "double", 
            "unsignedByte",
            "unsignedShort", 
            "unsignedInt", 
            "unsignedLong",

            "negativeInteger",
            "nonNegativeInteger",
            "nonPositiveInteger",
            "positiveInteger",

        }, StringComparer.OrdinalIgnoreCase);

        private static readonly HashSet<string> XsdDateTimeType = new HashSet<string>(new[] {
            "date",
            "dateTime",
            "time",
            "duration",
            "gDay",
            "gMonth",
            "gMonthDay",
            "gYear",
            "gYearMonth",
            "month",
            "timePeriod",
        }, StringComparer.OrdinalIgnoreCase);

        private static bool IsNumericType(string type) => type.IsNotEmpty() && XsdNumericType.Contains(type);

        private static bool IsDateTimeType(string type) => type.IsNotEmpty() && XsdDateTimeType.Contains(type);

        /// <summary>
        /// "INF" and "-INF" are the infinity forms and are matched exactly. Anything else is parsed
        /// with NumberStyles.Any in the invariant culture, and null or unparsable text gives null,
        /// not 0.
        /// </summary>
        private static double? ParseDouble(string value)
        {
            if (value == "INF")
            {
                return double.PositiveInfinity;
            }

            if (value == "-INF")
            {
                return double.NegativeInfinity;
            }

            double d;
            return value != null && double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : default(double?);
        }

        /// <summary>
        /// Dates are parsed with the formatting culture from CurrentCultures, not the invariant
        /// one. Null or unparsable text gives null.
        /// </summary>
        private static DateTime? ParseDateTime(string value)
        {
            DateTime d;
            return value != null && DateTime.TryParse(value, CurrentCultures.Formatting, DateTimeStyles.None, out d) ? d : default(DateTime?);
        }
    }
}
