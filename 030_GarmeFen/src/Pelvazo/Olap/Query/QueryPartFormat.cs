/*
 * Holds a format string and the culture to apply it with.
 */
namespace Pelvazo.Olap.Query
{
    using System.Globalization;

    public class QueryPartFormat
    {
        public string Format { get; set; }

        public CultureInfo Culture { get; set; }
    }
}
