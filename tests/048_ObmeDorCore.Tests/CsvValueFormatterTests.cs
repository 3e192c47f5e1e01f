/*
 * Checks that CsvValueFormatter writes a decimal with a point even under a German thread culture.
 * It uses a small subclass that returns strings unchanged and a comma-delimited format.
 */
using System.Globalization;
using System.Threading;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class CsvValueFormatterTests
    {
        [Fact]
        public void ADecimalIsWrittenWithAPointWhateverTheMachineCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so culture-dependent formatting would
            // give "1234,5" instead of "1234.5".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("1234.5", new PlainCsvValueFormatter().FormatValue(new SqlDecimalDataType(), 1234.5m));
            }
            finally
            {
                // Restored in finally, so a failing assertion cannot leave later tests on the
                // German culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private sealed class PlainCsvValueFormatter : CsvValueFormatter
        {
            public PlainCsvValueFormatter() : base(new CommaFormat())
            {
            }

            /// <summary>
            /// Returns strings unchanged, so only the base class's formatting of the decimal is
            /// tested.
            /// </summary>
            protected override string FormatString(string value) => value;
        }

        private sealed class CommaFormat : ICsvFormat
        {
            public char Delimiter => ',';
            public char Escape => '\\';
            public char Quote => '"';
            public char Comment => '#';
            public string NullValue => "";
            public bool HasHeader => true;
            public string NewLine => "\r\n";
        }
    }
}
