/*
 * Builds a ModelInitializationJob from the caller's data source and creation-job factory, plus the
 * pipeline search injected once into this factory.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating;

public class ModelInitializationJobFactory : IModelInitializationJobFactory
{
    private readonly IModelPipelineSearch _modelPipelineSearch;

    public ModelInitializationJobFactory(IModelPipelineSearch modelPipelineSearch)
    {
        _modelPipelineSearch = modelPipelineSearch;
    }

    /// <summary>
    /// Each call returns a new job, and every job from this factory shares the same search
    /// instance.
    /// </summary>
    public IModelInitializationJob CreateJob(
        IConfiguredDataSource dataSource,
        IAsyncModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory)
    {
        return new ModelInitializationJob(
            createPipelineJobsFactory,
            _modelPipelineSearch,
            dataSource);
    }
}
