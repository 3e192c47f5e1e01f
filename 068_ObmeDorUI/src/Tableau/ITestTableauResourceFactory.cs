/*
 * Creates test Tableau resources: workbook XML and a datasource with its repository id.
 */
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.Tableau
{
    public interface ITestTableauResourceFactory
    {
        /// <summary>
        /// Takes an old repository id for a datasource that has already been pushed.
        /// </summary>
        string CreateWorkbookXml(TableauServerConnection tableauServer,
                                 PushedDatasource datasource,
                                 RepositoryId oldRepositoryId);
        (ITableauDatasource datasource, RepositoryId repositoryId) CreateDataSource(DatasourceWarehouseInformation datasourceWarehouseInformation);
    }
}
