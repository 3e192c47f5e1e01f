using Pelvazo.Attributes;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Models;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers;

/// <summary>
/// Controller returning details about companies of model integrations.
/// </summary>
/// <param name="dataSourceCompaniesProvider">The provider to use when fetch companies from a data source.</param>
/// <param name="dataSource">The model data source.</param>
/// <param name="logger">The logger to use.</param>
[Lock(LockType.Read)]
[ResourceController]
[TypeScriptService]
public class DataSourceCompanyController(
    IDataSourceCompaniesProvider dataSourceCompaniesProvider,
    IConfiguredDataSource dataSource,
    ILogger logger) : Controller
{
    /// <summary>
    /// Returns all the companies available for a model data source.
    /// </summary>
    /// <param name="cancellationToken">Optional cancellation token</param>
    public async Task<JsonNetResult<IEnumerable<CompanyViewModel>>> GetAvailableCompanies(
        CancellationToken cancellationToken)
    {
        // Only DataSourceException is turned into an empty list; any other exception still
        // propagates to the caller.
        try
        {
            // Checking capabilities first avoids asking the provider for companies when the source
            // cannot answer, which would only fail or prompt.
            if (await DataSourceNotConnected(cancellationToken).ConfigureAwait(false))
            {
                return JsonNetResult.Create<IEnumerable<CompanyViewModel>>([]);
            }

            var companies = await dataSourceCompaniesProvider.GetAvailableCompanies(dataSource, cancellationToken);

            return JsonNetResult.Create(companies.Select(c =>
                new CompanyViewModel(dataSource.Name, c.Caption, c.Value)));
        }
        catch (DataSourceException ex)
        {
            // Logged at Debug because an unreachable source is an expected state here, and the
            // client sees an empty list either way.
            logger.Debug(ex, "Failed to fetch data source {DataSource} companies", dataSource.Name);

            return JsonNetResult.Create<IEnumerable<CompanyViewModel>>([]);
        }
    }

    private async Task<bool> DataSourceNotConnected(CancellationToken cancellationToken)
    {
        var capabilities = await dataSource.GetCapabilitiesAsync(cancellationToken).ConfigureAwait(false);

        // Counts as not connected when companies are unsupported, when no connection status is
        // known or any check failed (null also yields true), or when interactive OAuth is offered
        // but no tokens are held yet.
        return capabilities.CompanyOptions is null
               || dataSource.LastKnownConnectionStatus?.AnyFailed != false
               || capabilities.InteractiveOAuthOptions
                   .Select(_ => dataSource.OAuthTokens.None()).Or(false);
    }

    /// <summary>
    /// Clear company's cache for integration
    /// </summary>
    [Lock(LockType.Write)]
    public void InvalidateCompanyCache()
    {
        // Needs a write lock, unlike the read-locked listing, so clearing cannot overlap a
        // concurrent fetch.
        dataSourceCompaniesProvider.InvalidateCompanyCache(dataSource);
    }
}
