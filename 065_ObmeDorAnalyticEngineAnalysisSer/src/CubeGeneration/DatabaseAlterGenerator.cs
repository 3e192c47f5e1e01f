/*
 * Builds the alter command for a model's whole database. The tag holds the database id read from
 * the model's name. The definition comes from the injected object definition generator, which
 * receives every other input unchanged, including the cube server version and cube configuration.
 */
using System;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal class DatabaseAlterGenerator : IDatabaseAlterGenerator
    {
        private IDatabaseObjectDefinitionGenerator _objectDefinitionGenerator;

        public DatabaseAlterGenerator(IDatabaseObjectDefinitionGenerator objectDefinitionGenerator)
        {
            _objectDefinitionGenerator = objectDefinitionGenerator;
        }

        public DatabaseAlter Generate(IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider, ModelSecurity security, Version cubeServerVersion, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, AccumulatedUpdatedTimestamps updatedTimestamps, ICubeConfiguration cubeConfiguration, IWarehouseConnectionInfo warehouseConnectionInfo)
        {
            // The id is derived as in DataSourceAlterGenerator.Generate, so for one model both
            // commands address the same database.
            var definition = new DatabaseAlter
            {
                ObjectTag = new DatabaseObjectTag
                {
                    DatabaseId = (string)model.Name.Database
                },

                ObjectDefinition = _objectDefinitionGenerator.Generate(model, modelVersionProvider, security, cubeServerVersion, cubeLastProcessedTimestamps, updatedTimestamps, cubeConfiguration, warehouseConnectionInfo)
            };

            return definition;
        }
    }
}
