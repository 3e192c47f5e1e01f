// Part of the DatabaseSchemaReader stand-in (not served): a view, read like a table.
namespace DatabaseSchemaReader.DataSchema
{
    public class DatabaseView : DatabaseTable
    {
    }
}
