using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    /// <summary>
    /// The job that fills a newly created model: deploying a solution or saving its first data source (see InitializeNewlyCreatedModelJobExtensions.Match).
    /// </summary>
    public interface IInitializeNewlyCreatedModelJob : IJob
    {
    }
}
