using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.Core.Source
{
    /// <summary>
    /// A column of a data source table as the source describes it: its name, caption, key and
    /// required flags, source data type and description (argument order as its callers build it).
    /// </summary>
    public record SourceSchemaColumn(
        string Name,
        string Caption,
        bool IsKey,
        bool IsRequired,
        ISourceDataType DataType,
        string Description,
        bool IsSystem,
        bool IsRequiredForDeletes);
}
