using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    /// <summary>
    /// Builds the initialization job for one configured data source. Creating the per-table
    /// pipeline jobs is left to the supplied factory.
    /// </summary>
    public interface IModelInitializationJobFactory
    {
        /// <summary>
        /// Requirement is a type FileSystem, and must have matching FileSystemCommand and FileSystemQuery types.
        /// </summary>
        IModelInitializationJob CreateJob(
            IConfiguredDataSource dataSource,
            IAsyncModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory);
    }
}
