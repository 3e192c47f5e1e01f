/*
 * Maps an OLAP number format onto its serialized record, replacing features the source format does
 * not support with empty values.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel;

using Pelvazo.Olap;


/// <summary>
/// Decimal places become null when decimal formatting is unsupported, while an unsupported currency
/// symbol and a null custom format both become empty strings.
/// </summary>
public static class NumberFormatConversion {

    /// <summary>
    /// Converts an OLAP <see cref="Pelvazo.Olap.NumberFormat"/> to a serialization-ready
    /// <see cref="SerializationModel.NumberFormat"/> record.
    /// </summary>
    public static NumberFormat ToSerializedNumberFormat ( this Pelvazo.Olap.NumberFormat format ) => new NumberFormat {
        Type           = format.FormatType,
        DecimalPlaces  = format.SupportsDecimalFormatting()
            ? (int?) format.NumberDecimalDigits
            : null,
        Currency       = format.SupportsCurrencySymbol()
            ? format.CurrencySymbol
            : string.Empty,
        Units          = format.DisplayUnits,
        CustomFormat   = format.CustomFormat ?? string.Empty,
    };

}
