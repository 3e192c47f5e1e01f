/*
 * Previews a date settings loader by reading its generated data in the model's time zone and
 * rewrapping it as a plain data table.
 */
using System.Linq;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class FromDateSettingsLoaderSourcePreviewer : IFromDateSettingsLoaderSourcePreviewer
{
    private readonly IReadOnlyModel model;
    private readonly FromDateSettingsLoaderDataReader dateSettingsLoaderDataReader;

    public FromDateSettingsLoaderSourcePreviewer(IReadOnlyModel model, FromDateSettingsLoaderDataReader dateSettingsLoaderDataReader)
    {
        this.model = model;
        this.dateSettingsLoaderDataReader = dateSettingsLoaderDataReader;
    }

    public IDataTable Preview(IFromDateSettingsLoader loader)
    {
        IStreamDataTable dataTable = dateSettingsLoaderDataReader.ReadData(loader, model.TimeZoneId);
        
        // Each column keeps only its database name and its type mapped to an SQL data type. Rows
        // are passed through unchanged.
        return new DataTable(
            new DataTableSchema(
                dataTable.Schema.Columns
                    .Select(c => new DataRowColumn(
                        (string)c.Name.Database, 
                        c.DataType.ToSqlDataType()))),
            dataTable.Rows);
    }
}
