using System.Collections.Generic;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;
using Pelvazo.Web.Core.ClientMessaging;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// Marks a data source provider with the ability to read and provide information on data source dimensions
    /// </summary>
    public interface IHasSourceDimensions
    {
        /// <summary>
        /// The type of dimension, used to ensure only a known list can be provided
        /// </summary>
        string DimensionType { get; }

        /// <summary>
        /// Create a set of jobs that will deploy selected dimensions
        /// </summary>
        AddDimensionsJob CreateAddDimensionsJob(IConfiguredDataSource dataSource,
            IReadOnlyCollection<string> selection);

        /// <summary>
        /// Build a collection of view models representing the dimensions that may be created based on the given dataSource.
        /// </summary>
        Task<IReadOnlyList<DimensionViewModel>> BuildDimensionViewModels(IConfiguredDataSource dataSource, CancellationToken cancellationToken);

        /// <summary>
        /// Cleans the source cache and triggers additional refresh logic
        /// </summary>
        /// <param name="dataSource">DataSource instance of datasource type defined in property DimensionType</param>
        /// <param name="messageSender">Communications instance allowing the refresh operation to prompt the client system.</param>
        void RefreshSourceDimensions(IConfiguredDataSource dataSource, IViewStateMessageSender messageSender);
    }
}
