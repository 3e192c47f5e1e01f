/*
 * Factory for a single-pipeline import job. Each job is given one cube-settings table, the cube
 * model information, a name-and-descriptions updater and the configured data source, so the import
 * works from one table at a time.
 */
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.MigrationAssistant.CubeModel;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.UI.Jobs.CxMigration;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public interface IImportCxPipelineJobFactory
    {
        IImportCxPipelineJob CreateImportJob(
            CubeSettingsTableInformation cubeSettingsTableInformation,
            CubeModelInformation cubeModelInformation,
            PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater,
            IConfiguredDataSource dataSource);
    }
}
