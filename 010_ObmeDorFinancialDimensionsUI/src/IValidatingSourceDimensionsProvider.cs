using System.Collections.Generic;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.ClientMessaging;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// Proxy for the IHasSourceDimensions implementing classes, that runs validation around job execution and resolves the correct implementation.
    /// </summary>
    public interface IValidatingSourceDimensionsProvider
    {
        /// <summary>
        /// Create a set of jobs that will deploy selected dimensions, inclusive of a validation step
        /// </summary>
        ValidatingAddDimensionsJob CreateAddDimensionsJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection, string sourceDimensionType);

        /// <summary>
        /// Cleans the source cache and triggers additional refresh logic
        /// </summary>
        /// <param name="dataSource">DataSource instance of datasource type defined in property DimensionType</param>
        /// <param name="messageSender">Communications instance allowing the refresh operation to prompt the client system.</param>
        void RefreshSourceDimensions(IConfiguredDataSource dataSource, IViewStateMessageSender messageSender, string sourceDimensionType);

        /// <summary>
        /// Build a collection of view models representing the dimensions that may be created based on the given dataSource.
        /// </summary>
        Task<IReadOnlyList<DimensionViewModel>> BuildDimensionViewModels(IConfiguredDataSource dataSource, string sourceDimensionType, CancellationToken cancellationToken);
    }
}
