/*
 * Base contract for SageX3 table descriptions, carrying only a table name.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface ISageX3Table
    {
        string TableName { get; }
    }
}
