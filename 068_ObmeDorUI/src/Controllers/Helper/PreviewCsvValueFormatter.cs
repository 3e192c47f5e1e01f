/*
 * Formats CSV string values for a preview. A value is wrapped in the format's quote character only
 * when it holds the delimiter, the quote, a CR, an LF or the format's newline text; embedded
 * quotes go through EscapeByDoubling first.
 */
using System;
using System.Globalization;

using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.UI.Helper.Preview;
using Pelvazo.Text;

namespace ObmeDor.UI.Controllers.Helper;

[Autofac.AttributeExtensions.SingleInstance(AsImplementedInterfaces = false)]
internal class PreviewCsvValueFormatter: CsvValueFormatter
{
    public PreviewCsvValueFormatter(PreviewCsvFormat csvFormat): base(csvFormat)
        {
        }

    protected override string FormatString(string value)
        {
        if(StringNeedsEscaping(value))
            {
            string quote = CsvFormat.Quote.ToString(CultureInfo.InvariantCulture);
            return quote + value.EscapeByDoubling(quote) + quote;
            }

        return value;
        }

    private bool StringNeedsEscaping(string value)
        {
        char[] checks = { CsvFormat.Delimiter, CsvFormat.Quote, '\r', '\n' };

        // The newline is checked on its own because it can be a multi-character sequence, which
        // IndexOfAny over single characters cannot match.
        return value.IndexOfAny(checks) != -1 ||
            value.IndexOf(CsvFormat.NewLine, StringComparison.Ordinal) != -1;
        }
    }
