/*
 * Asynchronously builds the DataSourceSummaryContext that IDataSourceSettingSummaryBuilder takes,
 * from a data source resource, a summary resource provider and a culture, with cancellation
 * through the token.
 */
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public interface IDataSourceSummaryContextProvider
    {
        Task<DataSourceSummaryContext> CreateSummaryContext
        (
            IDataSourceResource resource,
            ISummaryResourceProvider resourceProvider,
            CultureInfo culture,
            CancellationToken cancellationToken
        );
    }
}
