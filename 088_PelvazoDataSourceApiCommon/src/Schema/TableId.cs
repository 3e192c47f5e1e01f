namespace Pelvazo.DataSource.Api.Common.Schema
{
    /// <summary>
    /// A plain schema and table pair with value equality, e.g. the table part of a company table id.
    /// </summary>
    public record TableId(string Schema, string Table);
}
