/*
 * Formats values as bracketed identifiers or N'…' string literals, doubling the closing delimiter
 * after running line breaks through the Pelvazo escape helpers.
 */
using static Pelvazo.Text.StringEscapeExtensions;

namespace ObmeDor.Warehouse;

public static class SqlQueryLowLevelBuildingBlockHelper
{
    public static string FormatString(string value) =>
        "N'" + EscapeLines(value).EscapeByDoubling("'") + "'";

    public static string FormatIdentifier(string value) =>
        "[" + EscapeLines(value).EscapeByDoubling("]") + "]";


    private static string EscapeLines(string value) => value.EscapeBy("\n", "\\\n").EscapeByBackslash("\r");

}
