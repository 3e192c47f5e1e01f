using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    /// <summary>
    ///     Defines a structure that can generate a friendly version of an <see cref="ISourceDataType" />.
    ///     This structure is used instead of the underlying implementation in order to facilitate unit testing.
    /// </summary>
    public interface IFriendlySourceDataTypeNameProvider
    {
        /// <summary>
        ///     Generates a user-friendly version of the underlying data type, including arguments.
        ///     For example:
        ///     [decimal(38, 9)] -> decimal with precision of 38, and scale of 9, such as "decimal(38, 9)"
        /// </summary>
        string GenerateDataTypeName(ISourceDataType dataType);
    }
}
