using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// Contains an interface capable of executing an AddDimensionsJob.
    /// </summary>
    public interface IAddDimensionsJobRunner
    {
        /// <summary>
        /// Executes the AddDimensions job to the end.
        /// </summary>
        Task Run(IDataSourceModelUpdatingJobFactory<ValidatingAddDimensionsJob> jobFactory,
            IJobViewModelFactory<ValidatingAddDimensionsJob> jobViewModelFactory, string dispatchId, CancellationToken cancellationToken);
    }
}
