using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The job that updates the columns of data-supplier pipelines (<see cref="UpdateDataSupplierColumnsJob"/>).
    /// </summary>
    public interface IUpdateDataSupplierColumnsJob : IJob
    {
    }
}
