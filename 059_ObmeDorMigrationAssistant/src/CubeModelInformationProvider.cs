using ObmeDor.MigrationAssistant.CubeModel;
using ObmeDor.MigrationAssistant.CubeXpress;

namespace ObmeDor.MigrationAssistant
{
    /// <summary>
    /// Reads what the import needs from a CubeXpress cube's database (written from its caller, the modeller's
    /// load-cube-model job; shaped as <see cref="CubeSettingsInformationProvider"/>): the cube settings' default data
    /// source names the staging tables and columns, and <see cref="CubeModelLoader"/> reads the data source view,
    /// dimensions and measure groups in the given language.
    /// </summary>
    public class CubeModelInformationProvider
    {
        public CubeModelInformation LoadCubeModelInformation(IAmoServerConnectionProvider connectionProvider, string databaseName, int lcid)
        {
            var cxDataSource = new CubeSettingsLoader(connectionProvider, databaseName).LoadCubeSettings().DefaultDataSource();

            return new CubeModelLoader(connectionProvider, databaseName, lcid)
                .LoadCubeModel(new StagingTableIdToNamedTableIdConverter(cxDataSource), new TableColumnNameProvider(cxDataSource));
        }
    }
}
