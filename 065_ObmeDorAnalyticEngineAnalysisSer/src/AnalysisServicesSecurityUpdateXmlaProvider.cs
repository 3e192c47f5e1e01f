/*
 * Produces XMLA command batches for the security part of a cube database update. One batch holds
 * role definitions for the model's security roles and the other holds a single data source
 * definition. Each logs a debug line and a cube job message as it prepares its XMLA. Neither
 * attaches log messages to the batch it returns. The data source batch reads the database's last
 * processed times before generating its XMLA.
 */
using System.Linq;
using Microsoft.AnalysisServices;
using Serilog;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.CubeModel;
using ObmeDor.Ssas.Common;
using Pelvazo.Collections;
using Pelvazo.Logging;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security;
using Pelvazo.Text;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class AnalysisServicesSecurityUpdateXmlaProvider
    {
        private readonly IRoleXmlaProvider m_roleXmlaProvider;
        private readonly IDataSourceXmlaProvider m_dataSourceXmlaProvider;
        private readonly IWarehouseConnectionInfo m_warehouseConnectionInfo;
        private readonly ICubeLastProcessedTimestampRetriever m_cubeLastProcessedTimestampRetriever;
        private readonly ICubeDimensionsProvider m_cubeDimensionsProvider;

        public AnalysisServicesSecurityUpdateXmlaProvider(IRoleXmlaProvider roleXmlaProvider,
                                                          IDataSourceXmlaProvider dataSourceXmlaProvider,
                                                          IWarehouseConnectionInfo warehouseConnectionInfo,
                                                          ICubeLastProcessedTimestampRetriever cubeLastProcessedTimestampRetriever,
                                                          ICubeDimensionsProvider cubeDimensionsProvider)
        {
            m_roleXmlaProvider = roleXmlaProvider;
            m_dataSourceXmlaProvider = dataSourceXmlaProvider;
            m_warehouseConnectionInfo = warehouseConnectionInfo;
            m_cubeLastProcessedTimestampRetriever = cubeLastProcessedTimestampRetriever;
            m_cubeDimensionsProvider = cubeDimensionsProvider;
        }

        public XmlaCommandBatch GetRolesXmlas(
            IReadOnlyModel model, Database database, ModelSecurity security, ILogger logger, ICubeMessageLogger cubeLogger)
        {
            // With no roles, an empty batch is returned and the cube dimensions are never loaded.
            if (security.Roles.None())
            {
                return new XmlaCommandBatch(System.Array.Empty<string>(), System.Array.Empty<XmlaCommandLogMessage>());
            }

            // Computed once and shared by every role below.
            var cubeDimensions = m_cubeDimensionsProvider.CubeDimensions(model);

            // Each role can yield several XMLA strings, which SelectMany flattens in role order.
            // As a deferred LINQ query, its logging and provider calls run when the sequence is
            // enumerated.
            return new XmlaCommandBatch(security.Roles.SelectMany(
                                            s =>
                                                {
                                                    logger.Debug("Creating definition for security role: {RoleName}", s.Name);
                                                    cubeLogger.AddMessage(AnalysisServicesText.Role_PrepareXmla.FormatWith(s.Name), JobMessageType.Information);
                                                    // Roles are addressed by the database ID, not its
                                                    // name.
                                                    return m_roleXmlaProvider.GetRoleXmlas(database.ID, s, cubeDimensions);
                                                })
               , System.Array.Empty<XmlaCommandLogMessage>());
        }

        public XmlaCommandBatch GetDataSourceXmla(
            IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider, ModelSecurity security, Database database, ILogger logger, ICubeMessageLogger cubeLogger)
        {
            logger.Debug("Preparing data source credentials update");
            cubeLogger.AddMessage(AnalysisServicesText.DataSource_PrepareXmla, JobMessageType.Information);
            // The last processed times are read from the same database that the XMLA targets.
            var cubeLastProcessedTimestamps = m_cubeLastProcessedTimestampRetriever.RetrieveLastProcessedTimes(database, logger);
            // Passes NothingUpdated instead of timestamps supplied by a caller, unlike the data
            // source update provider, which takes updatedTimestamps as a parameter.
            return new XmlaCommandBatch(new[] { m_dataSourceXmlaProvider.GetDataSourceXmlaWithId(database.ID,
                                                                     model,
                                                                     modelVersionProvider,
                                                                     m_warehouseConnectionInfo,
                                                                     security,
                                                                     cubeLastProcessedTimestamps,
                                                                     AccumulatedUpdatedTimestamps.NothingUpdated)},
                                        System.Array.Empty<XmlaCommandLogMessage>());
        }
    }
}
