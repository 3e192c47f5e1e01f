/*
 * Builds the XMLA text that alters a database's data source. It works from the model, its
 * security, the warehouse connection and the processing timestamps. On each call it asks the
 * injected builder for a data source alter generator and runs it with the given database id and
 * inputs. It then serializes the generated alter to a string. The builder is the only state it
 * holds.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Ssas.Common;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class AnalysisServicesDataSourceXmlaProvider : IDataSourceXmlaProvider
    {
        private readonly IAlterGeneratorBuilder _alterGeneratorBuilder;

        public AnalysisServicesDataSourceXmlaProvider(
            IAlterGeneratorBuilder alterGeneratorBuilder)
        {
            _alterGeneratorBuilder = alterGeneratorBuilder;
        }

        public string GetDataSourceXmlaWithId(
            string databaseId,
            IReadOnlyModel model,
            IPublishedModelVersionProvider modelVersionProvider,
            IWarehouseConnectionInfo warehouseConnectionInfo,
            ModelSecurity security,
            CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
            Processing.AccumulatedUpdatedTimestamps updatedTimestamps)
        {
            // Gets a generator from the builder on every call rather than keeping one in a field.
            // All seven inputs go to GenerateWithId as given, and only the serialized text is
            // returned.
            return SerializationHelper.Serialize(_alterGeneratorBuilder.BuildDataSourceAlterGenerator()
                .GenerateWithId(databaseId, model, modelVersionProvider, warehouseConnectionInfo, security, cubeLastProcessedTimestamps, updatedTimestamps));
        }
    }
}
