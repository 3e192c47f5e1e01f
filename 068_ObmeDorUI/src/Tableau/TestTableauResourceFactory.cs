/*
 * Builds Tableau test resources from files embedded in this assembly. These are a datasource
 * rewritten for a given warehouse, and workbook XML whose datasource reference is remapped to a
 * published datasource. Any parse, id or update failure surfaces as NotImplementedException.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;
using Pelvazo.Reflection;
using Pelvazo.Collections;

namespace ObmeDor.UI.Tableau
{
    public class TestTableauResourceFactory : ITestTableauResourceFactory
    {
        public (ITableauDatasource datasource, RepositoryId repositoryId) CreateDataSource(DatasourceWarehouseInformation datasourceWarehouseInformation)
        {
            var data = typeof(TestTableauResourceFactory).Assembly.GetEmbeddedResourceBytes("ObmeDor.UI.Tableau.TableauDataFiles.TestDataSource.tds");
            var datasource = TableauDatasource.FromBytes(data, "TestDataSource.tds").OrThrow(new NotImplementedException());
            // The repository id read from the embedded file is returned, so the caller can later
            // map the published copy back to it.
            var repositoryId = datasource.RepositoryId.OrThrow(new NotImplementedException());
            datasource.Update(datasourceWarehouseInformation);
            return (datasource, repositoryId);
        }

        public string CreateWorkbookXml(TableauServerConnection tableauServer, PushedDatasource datasource, RepositoryId prePushedDatasourceId)
        {
            var xml = typeof(TestTableauResourceFactory).Assembly.GetEmbeddedResourceString("ObmeDor.UI.Tableau.TableauDataFiles.Workbook referencing test datasource.twb");
            var dataSourceMappings = CreateDataSourceMappings(tableauServer, datasource.Name, prePushedDatasourceId, datasource.RepositoryId);
            // Match returns the updated XML on success and throws on any errors.
            return PublishedWorkbookUpdater.UpdateWorkbook(xml, dataSourceMappings).Match(
                xml => xml,
                errors => throw new NotImplementedException());
        }

        private static Dictionary<OriginalDatasourceId, DatasourceMappingInfo> CreateDataSourceMappings(TableauServerConnection connectionInfo, string publishedDatasourceName, RepositoryId oldRepositoryId, RepositoryId newRepositoryId)
        {
            // Host and port come from the server URL. When the URL gives no port, Uri reports the
            // scheme's default, for example 443 for https.
            var uri = new Uri(connectionInfo.Server);
            var datasourceMappings = new DatasourceMappingInfo(publishedDatasourceName, 
                uri.Host,
                uri.Port,
                new NewDatasourceId(newRepositoryId.Id));

            // One entry maps the pre-pushed id to the published datasource's name, host, port and
            // new id.
            return new Dictionary<OriginalDatasourceId, DatasourceMappingInfo>
            {
                { new OriginalDatasourceId(oldRepositoryId.Id), datasourceMappings }
            };
        } 
    }
}
