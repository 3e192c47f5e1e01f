/*
 * Checks that ValidatingSourceDimensionsProvider looks up the connectors registered for the data
 * source's package id and asks the one whose DimensionType matches the request. The package here
 * has two connectors, one for organisation hierarchies and one financial. Asking for financial
 * dimensions must return the financial connector's list unchanged, and a type no connector reports
 * must be refused.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Source;
using Pelvazo.DependencyInjection;
using Xunit;

namespace ObmeDor.FinancialDimensionsUI.Tests;

public class ValidatingSourceDimensionsProviderTests
{
    /// <summary>
    /// A dictionary that also implements IIndex, used to register connectors by package id without
    /// a container.
    /// </summary>
    private class Index : Dictionary<string, IEnumerable<IHasSourceDimensions>>, IIndex<string, IEnumerable<IHasSourceDimensions>>
    {
    }

    [Fact]
    public async Task The_dimensions_come_from_the_packages_provider_of_the_asked_type_and_an_unknown_type_is_refused()
    {
        var financial = new[] { new DimensionViewModel { Id = "DEPT", Name = "Department" } };
        var orgHierarchies = Mock.Of<IHasSourceDimensions>(p => p.DimensionType == SourceDimensionType.OrgHierarchy);
        // Only the financial connector has BuildDimensionViewModels set up, so getting its list
        // back shows which connector was chosen.
        var financialDimensions = Mock.Of<IHasSourceDimensions>(p => p.DimensionType == SourceDimensionType.Financial &&
            p.BuildDimensionViewModels(It.IsAny<IConfiguredDataSource>(), It.IsAny<CancellationToken>()) == Task.FromResult<IReadOnlyList<DimensionViewModel>>(financial));
        var dataSource = Mock.Of<IConfiguredDataSource>(d => d.PackageId == new DataSourcePackageId("Pelvazo.DataSource.DynamicsNav"));
        var provider = new ValidatingSourceDimensionsProvider(
            new Index { ["Pelvazo.DataSource.DynamicsNav"] = new[] { orgHierarchies, financialDimensions } },
            null, Mock.Of<IReadOnlyModel>(), Mock.Of<IDataSourceRuleSet>(), Mock.Of<IWarehouseUsageRuleSet>());

        Assert.Same(financial, await provider.BuildDimensionViewModels(dataSource, SourceDimensionType.Financial, CancellationToken.None));
        // No connector in the package reports "Calendar", so the provider throws
        // ArgumentOutOfRangeException.
        await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() =>
            provider.BuildDimensionViewModels(dataSource, "Calendar", CancellationToken.None));
    }
}
