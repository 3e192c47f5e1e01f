/*
 * Internal disposable reader that lists tables and views as DatabaseSchemaReader table objects.
 */
namespace ObmeDor.UI.OData.MsSql;

using DatabaseSchemaReader.DataSchema;

internal interface IDatabaseReader:IDisposable
{
    IEnumerable<DatabaseTable> TablesAndViews();
}
