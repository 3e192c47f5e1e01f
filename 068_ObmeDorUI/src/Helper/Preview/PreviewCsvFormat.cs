/*
 * CSV settings for previews: comma-delimited with a header row, double-quote quoting, backslash
 * escapes, '#' comments and CRLF line ends. It is registered as a single instance, not under its
 * interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Helper.Preview
{
    [SingleInstance(AsImplementedInterfaces = false)]
    class PreviewCsvFormat : ICsvFormat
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
