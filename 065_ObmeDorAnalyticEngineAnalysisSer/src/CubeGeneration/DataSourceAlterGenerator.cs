/*
 * Produces the alter command for a model's data source. Generate takes the database id from the
 * model's name and delegates to GenerateWithId, which lets a caller supply any id. The tag pairs
 * that id with a data source id from the identifiers generator. The definition is delegated, with
 * every other input passed through unchanged.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal class DataSourceAlterGenerator : IDataSourceAlterGenerator
    {
        private IDataSourceObjectDefinitionGenerator _objectDefinitionGenerator;
        private IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;

        public DataSourceAlterGenerator(IDataSourceObjectDefinitionGenerator objectDefinitionGenerator, IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
        {
            _objectDefinitionGenerator = objectDefinitionGenerator;
            _identifiersGenerator = identifiersGenerator;
        }

        /// <summary>
        /// Casts model.Name.Database to string for the id; no other argument is changed.
        /// </summary>
        public DataSourceAlter Generate(IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider, IWarehouseConnectionInfo warehouseConnectionInfo, ModelSecurity security, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, AccumulatedUpdatedTimestamps updatedTimestamps)
        {
            return GenerateWithId(
                (string)model.Name.Database,
                model,
                modelVersionProvider,
                warehouseConnectionInfo,
                security,
                cubeLastProcessedTimestamps,
                updatedTimestamps);
        }

        /// <summary>
        /// The model is still handed to the definition generator, so the definition is built from
        /// the model whatever databaseId is given; only the tag uses the id.
        /// </summary>
        public DataSourceAlter GenerateWithId(
            string databaseId,
            IReadOnlyModel model,
            IPublishedModelVersionProvider modelVersionProvider,
            IWarehouseConnectionInfo warehouseConnectionInfo,
            ModelSecurity security,
            CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
            AccumulatedUpdatedTimestamps updatedTimestamps)
        {
            // The data source id comes from a call that receives no model data, so the model does
            // not select it here.
            return new()
            {
                ObjectTag = new DataSourceObjectTag
                {
                    DatabaseId = databaseId,
                    DataSourceId = _identifiersGenerator.GenerateDataSourceId()
                },

                ObjectDefinition = _objectDefinitionGenerator.Generate(
                    model,
                    modelVersionProvider,
                    warehouseConnectionInfo,
                    security,
                    cubeLastProcessedTimestamps,
                    updatedTimestamps)
            };
        }
    }
}
