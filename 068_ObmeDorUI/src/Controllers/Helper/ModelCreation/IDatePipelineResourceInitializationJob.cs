using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    /// <summary>
    /// The job that gives a new model its date pipelines with default date settings. Written from its
    /// callers (DatePipelineResourceInitializationJob implements it; ConfigureModelJob and
    /// InitializeEmptyModelJobFactory run it as a child job).
    /// </summary>
    public interface IDatePipelineResourceInitializationJob : IJob
    {
    }
}
