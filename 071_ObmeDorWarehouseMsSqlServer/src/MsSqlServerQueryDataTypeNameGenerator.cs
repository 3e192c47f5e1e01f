using System.Globalization;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// T-SQL type names of the warehouse columns: integers are 64-bit, text is Unicode, date-times
    /// are DATETIME whatever their time zone (the time zone functions of the warehouse take and
    /// return DATETIME). Lengths above what SQL Server allows for a sized type, including the
    /// Max length, become MAX.
    /// </summary>
    public class MsSqlServerQueryDataTypeNameGenerator : IMsSqlServerQueryDataTypeNameGenerator
    {
        /// <summary>NVARCHAR(n) takes at most 4000 characters.</summary>
        private const int MaxSizedStringLength = 4000;

        /// <summary>VARBINARY(n) takes at most 8000 bytes.</summary>
        private const int MaxSizedBinaryLength = 8000;

        public string GenerateDataTypeName(SqlDataType dataType) => dataType.Match(
            integerDataType => "BIGINT",
            stringDataType => "NVARCHAR(" + Length(stringDataType.Length, MaxSizedStringLength) + ")",
            dateTimeDataType => "DATETIME",
            numericDataType => "DECIMAL(38, 9)",
            binaryDataType => "VARBINARY(" + Length(binaryDataType.Length, MaxSizedBinaryLength) + ")",
            booleanDataType => "BIT",
            dateDataType => "DATE");

        private static string Length(int length, int maxSizedLength) =>
            length > maxSizedLength ? "MAX" : length.ToString(CultureInfo.InvariantCulture);
    }
}
