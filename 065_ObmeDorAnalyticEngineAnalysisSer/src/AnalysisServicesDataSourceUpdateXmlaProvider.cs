/*
 * Wraps a data source XMLA provider with the warehouse connection info fixed at construction.
 * Callers supply the remaining inputs and get back the string from GetDataSourceXmlaWithId
 * unchanged.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class AnalysisServicesDataSourceUpdateXmlaProvider
    {
        private readonly IDataSourceXmlaProvider m_dataSourceXmlaProvider;
        private readonly IWarehouseConnectionInfo m_warehouseConnectionInfo;

        public AnalysisServicesDataSourceUpdateXmlaProvider(IDataSourceXmlaProvider dataSourceXmlaProvider, IWarehouseConnectionInfo warehouseConnectionInfo)
        {
            m_dataSourceXmlaProvider = dataSourceXmlaProvider;
            m_warehouseConnectionInfo = warehouseConnectionInfo;
        }

        /// <summary>
        /// The arguments are forwarded in the same order, with the stored warehouse connection info
        /// inserted after the model version provider. The factory gives one instance to both the
        /// pipelines processor and the model processor, so both get their data source XMLA through
        /// it.
        /// </summary>
        public string GetDataSourceXmla(string databaseId, IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider, ModelSecurity security, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, AccumulatedUpdatedTimestamps updatedTimestamps)
        {
            return m_dataSourceXmlaProvider.GetDataSourceXmlaWithId(databaseId,
                                                                    model,
                                                                    modelVersionProvider,
                                                                    m_warehouseConnectionInfo,
                                                                    security,
                                                                    cubeLastProcessedTimestamps,
                                                                    updatedTimestamps);
        }
    }
}
