using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The job that imports the source lookups of newly selected columns (<see cref="ImportSourceLookupsForNewSelectedColumnsJob"/>).
    /// </summary>
    public interface IImportSourceLookupsForNewSelectedColumnsJob : IJob
    {
    }
}
