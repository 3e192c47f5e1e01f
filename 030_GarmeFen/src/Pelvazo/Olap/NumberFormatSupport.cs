namespace Pelvazo.Olap
{
    /// <summary>
    /// Which settings of a <see cref="NumberFormat"/> take effect for its kind of format (what the number-format menus
    /// enable and what the serialized number format keeps): decimal places where the format string carries the digits
    /// (NumberFormat.FormatString), the currency symbol for currency and accounting formats.
    /// </summary>
    public static class NumberFormatSupport
    {
        public static bool SupportsDecimalFormatting(this NumberFormat format) =>
            format.FormatType is NumberFormatType.Number or NumberFormatType.Currency or NumberFormatType.Accounting
                or NumberFormatType.Percent or NumberFormatType.Scientific;

        public static bool SupportsCurrencySymbol(this NumberFormat format) =>
            format.FormatType is NumberFormatType.Currency or NumberFormatType.Accounting;
    }
}
