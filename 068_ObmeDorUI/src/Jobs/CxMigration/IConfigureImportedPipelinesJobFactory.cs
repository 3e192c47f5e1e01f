/*
 * Factory for the configure-imported-pipelines job, which takes the import job plus the cube model
 * and cube settings load jobs as inputs.
 */
using ObmeDor.UI.Jobs.CxMigration;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public interface IConfigureImportedPipelinesJobFactory
    {
        IConfigureImportedPipelinesJob CreateJob(
            IImportCxPipelinesJob importCxPipelinesJob,
            LoadCubeModelJob loadCubeModelJob,
            LoadCubeSettingsJob loadCubeSettingsJob);
    }
}
