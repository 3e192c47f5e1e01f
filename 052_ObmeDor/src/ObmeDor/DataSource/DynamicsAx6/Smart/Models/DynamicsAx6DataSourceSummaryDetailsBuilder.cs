/*
 * Builds the summary nodes shown for a Dynamics AX 6 data source: two connection sections, a
 * company selection section, and the selected financial dimensions and organization hierarchies.
 * The connection and company sections are tables built from named setting categories by the
 * injected settings summary builder. Dimensions and hierarchies are read through providers created
 * on each call from the injected sources and pipeline resolvers. A read failure there becomes an
 * empty list, so that category shows only its heading. Each public async stream yields its
 * categories in a fixed order, awaiting each one's content before yielding it.
 */
namespace ObmeDor.DataSource.DynamicsAx6.Smart.Models;

using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DataSource.DynamicsAx.Smart;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.ModelUpdating;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

public class DynamicsAx6DataSourceSummaryDetailsBuilder : IDataSourceSummaryDetailsBuilder
{
    private readonly IDataSourceSettingsSummaryBuilder                     dataSourceSettingsSummaryBuilder;
    private readonly IDynamicsAx6Dimensions                                dimensionsProvider;
    private readonly IDynamicsAxOrgHierarchyPipelineResolver               axOrgHierarchyPipelineResolver;
    private readonly IDynamicsAxOrgHierarchies                             orgHierarchies;
    private readonly IDynamicsAx6And7FinancialDimensionPipelineResolver    financialDimensionPipelineResolver;

    public DynamicsAx6DataSourceSummaryDetailsBuilder(
        IDataSourceSettingsSummaryBuilder dataSourceSettingsSummaryBuilder,
        IDynamicsAx6Dimensions            dimensionsProvider,
        IDynamicsAxOrgHierarchyPipelineResolver axOrgHierarchyPipelineResolver,
        IDynamicsAxOrgHierarchies orgHierarchies,
        IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver)
    {
        this.dataSourceSettingsSummaryBuilder = dataSourceSettingsSummaryBuilder;
        this.dimensionsProvider                = dimensionsProvider;
        this.axOrgHierarchyPipelineResolver                = axOrgHierarchyPipelineResolver;
        this.orgHierarchies                = orgHierarchies;
        this.financialDimensionPipelineResolver = financialDimensionPipelineResolver;
    }

    /// <summary>
    /// Lazy iterator that yields exactly one package id, so this builder is matched only to the AX
    /// 6 package.
    /// </summary>
    public IEnumerable<DataSourcePackageId> AppliesTo
    {
        get
        {
            yield return DynamicsAxPackages.DynamicsAx6PackageId;
        }
    }

    /// <summary>
    /// Yields two categories, AOS connection first and then source connection. The token reaches
    /// this method through EnumeratorCancellation when the caller uses WithCancellation.
    /// </summary>
    public async IAsyncEnumerable<ISummaryNode> BuildConnectionInfoSummary(
        IConfiguredDataSource dataSource,
        [EnumeratorCancellation]
        CancellationToken     cancellationToken = default)
    {
        {
            var       heading   = DynamicsAxSmartText.AosConnection_Heading;

            yield return new CategoryNode(heading, await AosConnectionDetails(dataSource, cancellationToken).ConfigureAwait(false));
        }
        {
            var       heading   = DynamicsAxSmartText.SourceConnection_Heading;

            yield return new CategoryNode(heading, await SqlServerConnectionDetails(dataSource, cancellationToken).ConfigureAwait(false));
        }
    }

    /// <summary>
    /// Yields exactly three nodes in order: the company category, then financial dimensions, then
    /// organization hierarchies. The last two are always present, even when nothing is selected.
    /// </summary>
    public async IAsyncEnumerable<ISummaryNode> BuildExtraSummary(IConfiguredDataSource dataSource, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        {
            var       heading   = DynamicsAxSmartText.CompanySelection_Heading;

            yield return new CategoryNode(heading, await CompanyDetails(dataSource, cancellationToken).ConfigureAwait(false));
        }

        yield return await FinancialDimensions(dataSource, cancellationToken).ConfigureAwait(false);

        yield return await OrganizationHierarchies(dataSource, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Reads only the "service" category of settings and collects all its rows into a single table
    /// before returning, so cancellation can interrupt the collection.
    /// </summary>
    private async Task<TableNode> AosConnectionDetails(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var details = dataSourceSettingsSummaryBuilder.BuildFromCategory("service", dataSource);
        return new TableNode(await details.ToListAsync(cancellationToken).ConfigureAwait(false));
    }

    /// <summary>
    /// Same shape as the AOS table, but built from the "sql" settings category.
    /// </summary>
    private async Task<TableNode> SqlServerConnectionDetails(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var details = dataSourceSettingsSummaryBuilder.BuildFromCategory("sql", dataSource);
        return new TableNode(await details.ToListAsync(cancellationToken).ConfigureAwait(false));
    }

    /// <summary>
    /// Same shape again, built from the "companies" settings category.
    /// </summary>
    private async Task<TableNode> CompanyDetails(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var details = dataSourceSettingsSummaryBuilder.BuildFromCategory("companies", dataSource);
        return new TableNode(await details.ToListAsync(cancellationToken).ConfigureAwait(false));
    }

    /// <summary>
    /// With an empty selection, the category is created with its heading alone and no table. With,
    /// for example, three selected dimensions, it holds one table with one row listing all three.
    /// </summary>
    private async Task<ISummaryNode> FinancialDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var dimensions = await GetSelectedDimensions(dataSource, cancellationToken).ConfigureAwait(false);

        return dimensions.Any()
                   ? new CategoryNode(DynamicsAxSmartText.FinancialDimensions_Heading, new TableNode(SelectedFinancialDimensions(dimensions)))
                   : new CategoryNode(DynamicsAxSmartText.FinancialDimensions_Heading);
    }

    /// <summary>
    /// Produces a single property row whose value is a list, not one row per dimension.
    /// </summary>
    private static PropertyRowNode SelectedFinancialDimensions(IEnumerable<DynamicsAx6Dimension> dimensions)
    {
        var dimensionList = new ListNode(dimensions.Select(FinancialDimension));
        return new PropertyRowNode(DynamicsAxSmartText.SelectedFinancialDimensions, dimensionList);
    }

    /// <summary>
    /// The provider is built fresh on each call from the dimension source and the pipeline
    /// resolver. ToList sits inside the try, so exceptions raised while enumerating are caught too.
    /// Any exception, of any type, returns an empty list instead of failing the whole summary.
    /// </summary>
    private async Task<IReadOnlyList<DynamicsAx6Dimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        try
        {
            var provider = new DynamicsAxExistingDimensionsProvider<DynamicsAx6Dimension>(dimensionsProvider, financialDimensionPipelineResolver);
            return (await provider.GetSelectedDimensions(dataSource, cancellationToken).ConfigureAwait(false)).ToList();
        }
        catch
        {
            return new List<DynamicsAx6Dimension>();
        }
    }

    /// <summary>
    /// The identifier comes from the encoded dimension code, and the displayed text is the
    /// dimension name.
    /// </summary>
    private static ISummaryNode FinancialDimension(DynamicsAx6Dimension dimension)
    {
        var    identifiedNode = new IdentifiedNode(dimension.Code.Encode(), new StringNode(dimension.Name));
        return identifiedNode;
    }


    /// <summary>
    /// Mirrors FinancialDimensions: an empty hierarchy list gives a category with only its heading.
    /// </summary>
    private async Task<ISummaryNode> OrganizationHierarchies(IConfiguredDataSource item, CancellationToken cancellationToken)
    {
        var orgHierarchies = await GetSelectedOrgHierarchies(item, cancellationToken).ConfigureAwait(false);

        return orgHierarchies.Any()
                   ? new CategoryNode(DynamicsAxOrgHierarchiesText.OrgHierarchies_Heading, new TableNode(SelectedOrganizationHierarchies(orgHierarchies)))
                   : new CategoryNode(DynamicsAxOrgHierarchiesText.OrgHierarchies_Heading);
    }

    /// <summary>
    /// Produces one property row holding a list with one entry per hierarchy.
    /// </summary>
    private static PropertyRowNode SelectedOrganizationHierarchies(IEnumerable<DynamicsAxOrgHierarchy> orgHierarchies)
    {
        var dimensionList = new ListNode(orgHierarchies.Select(OrganizationHierarchy));
        return new PropertyRowNode(DynamicsAxOrgHierarchiesText.SelectedOrgHierarchies, dimensionList);
    }

    /// <summary>
    /// Catches every exception and returns an empty list, including errors raised during ToList,
    /// which runs inside the try.
    /// </summary>
    private async Task<IReadOnlyList<DynamicsAxOrgHierarchy>> GetSelectedOrgHierarchies(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        try
        {
            var provider = new DynamicsAxExistingOrgHierarchiesProvider(orgHierarchies, axOrgHierarchyPipelineResolver);
            return (await provider.GetSelectedOrgHierarchies(dataSource, cancellationToken)
                                  .ConfigureAwait(false))
                .ToList();
        }
        catch
        {
            return new List<DynamicsAxOrgHierarchy>();
        }
    }

    /// <summary>
    /// The identifier is the encoded hierarchy code, and the displayed text is its name, matching
    /// the shape of FinancialDimension.
    /// </summary>
    private static ISummaryNode OrganizationHierarchy(DynamicsAxOrgHierarchy orgHierarchy)
    {
        return new IdentifiedNode(orgHierarchy.Code.Encode(), new StringNode(orgHierarchy.Name));
    }
}
