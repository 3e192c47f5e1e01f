using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    /// <summary>
    ///     Defines a structure that determines if a value on a column's raw data type can be parsed
    ///     to an underlying data type in the data source.
    ///     This structure is used instead of the <see cref="IDataSource" /> in order to facilitate
    ///     unit testing.
    /// </summary>
    public interface ICanConvertSourceValueJudge
    {
        /// <summary>
        ///     Determines if the value on the column's raw data type can be parsed to an underlying data type in the data source.
        ///     For example, see the following conversions:
        ///     "dd/MM/yyyy" to DateOnly                = Accepted, Modeller defined date format.
        ///     "yyyy-MM-dd" to DateOnly                = Accepted, ISO 8601 date format
        ///     "1200000" to Timestamp (SQL Server)     = Throws an exception, milliseconds since epoch time aren't supported in SQL Server.
        /// </summary>
        /// <param name="value">The column's raw data type value.</param>
        /// <param name="dataType">
        ///     The underlying data type the expression evaluates to in the data source (as opposed to the
        ///     column's raw data type).
        /// </param>
        /// <returns>True if the value can be parsed, false otherwise.</returns>
        bool CanConvertValue(string value, ISourceDataType dataType);
    }
}
