/*
 * Resolves a set of company captions to company values by scanning the published data sources
 * under a model resource. Each enabled data source whose latest package metadata offers company
 * options is hydrated inside a model-specific scope. The companies provider then supplies that
 * source's companies, and the value of each company whose caption matches a requested name,
 * ignoring case, is yielded. One scope is created per enumeration and disposed when enumeration
 * ends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Text;
using Company = Pelvazo.DataSource.Api.Common.Dto.Company;
using IScope = Pelvazo.DependencyInjection.ILifetimeScope;

namespace ObmeDor.UI.Api.ModelApi;

public class DataSourceCompanyCaptionResolver
    (IUserResourceService userResourceService,
        IDataSourceCompaniesProvider dataSourceCompaniesProvider,
        ILatestDataSourceMetadataProvider latestDataSourceMetadataProvider,
        IScope injectedScope)
    : IDataSourceCompanyCaptionResolver
{
    public async IAsyncEnumerable<CompanyValue> ResolveCompanyNames
        (ISet<string> companyNames,
            IModelResource modelResource,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // The scope lasts until enumeration finishes or the consumer disposes the enumerator, so
        // every hydration below resolves from the same model-bound registrations.
        using var scope = ModelScopeFactory.CreateScope(modelResource, injectedScope);
        var dataSources = userResourceService.SearchDescendantResourcesOfType<PublishedDataSourceResource>(modelResource.Id);
        foreach (var dataSource in dataSources)
        {
            if (dataSource.Data.UserDisabled)
                continue;

            // Sources without company options are skipped before any hydration or company lookup
            // is attempted.
            if (!await IsCompanyDataSource(dataSource, cancellationToken))
                continue;

            var availableCompanies = await GetAvailableCompanies(scope, dataSource, cancellationToken);
            // A company matching several requested names is yielded once per data source, but the
            // same company coming from two sources is yielded twice.
            foreach (var company in availableCompanies)
                if (companyNames.Any(c => c.EqualsIgnoreCase(company.Caption)))
                    yield return new CompanyValue(company.Value);
        }
    }

    private Task<IEnumerable<Company>> GetAvailableCompanies
        (IScope scope,
        IDataSourceResource dataSource,
        CancellationToken cancellationToken)
    {
        // Both services come from the model scope passed in, not from the injected scope, so they
        // see the model's registrations.
        var hydrater = scope.Resolve<IDataSourceHydrater>();
        var allDataSourcesProvider = scope.Resolve<IAdditionalDataSourcesProvider>();
        var configuredDataSource = hydrater.Hydrate(dataSource, allDataSourcesProvider);
        return dataSourceCompaniesProvider.GetAvailableCompanies(configuredDataSource, cancellationToken);
    }

    private async Task<bool> IsCompanyDataSource(PublishedDataSourceResource dataSource, CancellationToken cancellationToken)
    {
        var dataSourceMetadata = await latestDataSourceMetadataProvider.GetMetadataAsync(dataSource.Data.PackageId, cancellationToken);

        return dataSourceMetadata.Capabilities.CompanyOptions is not null;
    }
}
