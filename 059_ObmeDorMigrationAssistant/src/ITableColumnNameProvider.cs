using ObmeDor.MigrationAssistant.CubeSettings;

namespace ObmeDor.MigrationAssistant
{
    /// <summary>The column name the modeller uses for a CubeXpress column of a table.</summary>
    public interface ITableColumnNameProvider
    {
        string GetColumnName(string columnName, CxTableId tableId);
    }
}
