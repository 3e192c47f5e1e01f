/*
 * Pairs one pipeline, whose loader reads from a data source table, with the cube settings
 * information for that table. Both values are set in the constructor and exposed read-only.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.MigrationAssistant.CubeSettings;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public class ImportCxPipelineJobInformation
    {
        public ImportCxPipelineJobInformation(IPipeline<IFromDataSourceTableLoader> pipeline, CubeSettingsTableInformation tableInformation)
        {
            Pipeline = pipeline;
            TableInformation = tableInformation;
        }

        public IPipeline<IFromDataSourceTableLoader> Pipeline { get; }

        public CubeSettingsTableInformation TableInformation { get; }
    }
}
