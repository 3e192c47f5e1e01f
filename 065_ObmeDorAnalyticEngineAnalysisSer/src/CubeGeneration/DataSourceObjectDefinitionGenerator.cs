/*
 * Wraps a generated data source in its object definition. All six inputs go unchanged to the
 * injected data source generator, and its result is the only property set on the definition. The
 * class is registered as a single instance under its interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    [SingleInstance(As = new[] { typeof(IDataSourceObjectDefinitionGenerator) })]
    internal class DataSourceObjectDefinitionGenerator : IDataSourceObjectDefinitionGenerator
    {
        private IDataSourceGenerator _dataSourceGenerator;

        public DataSourceObjectDefinitionGenerator(IDataSourceGenerator dataSourceGenerator)
        {
            _dataSourceGenerator = dataSourceGenerator;
        }

        // DataSourceAlterGenerator reaches this through IDataSourceObjectDefinitionGenerator,
        // passing on the same arguments it received.
        public DataSourceObjectDefinition Generate(
            IReadOnlyModel model,
            IPublishedModelVersionProvider modelVersionProvider,
            IWarehouseConnectionInfo warehouseConnectionInfo,
            ModelSecurity security,
            CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
            AccumulatedUpdatedTimestamps updatedTimestamps)
        {
            // Nothing is checked or altered here; whatever the data source generator does with
            // null or odd input passes straight through.
            return new()
            {
                DataSource = _dataSourceGenerator.Generate(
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
