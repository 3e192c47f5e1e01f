/*
 * Checks the controller that serves the list of source dimensions to the screen. The
 * AvailableFinancialDimensions helper wires a real ValidatingSourceDimensionsProvider to a data
 * source whose package id matches the single connector registered in a dictionary-backed index. It
 * then returns the view model the controller puts in its result. The test swaps the connector's
 * behaviour between an answer and a DataSourceException to cover both result shapes.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensionsUI.Controllers;
using ObmeDor.UICore;
using Pelvazo.DependencyInjection;
using Serilog;
using Xunit;

namespace ObmeDor.FinancialDimensionsUI.Tests;

public class SourceDimensionsControllerTests
{
    /// <summary>
    /// A plain dictionary that also satisfies IIndex, so connectors can be registered by package id
    /// without a container.
    /// </summary>
    private class Index : Dictionary<string, IEnumerable<IHasSourceDimensions>>, IIndex<string, IEnumerable<IHasSourceDimensions>>
    {
    }

    /// <summary>
    /// The package id string must equal the index key, or the provider finds no connector for the
    /// data source.
    /// </summary>
    private static async Task<IDimensionsResultViewModel> AvailableFinancialDimensions(IHasSourceDimensions connector, ILogger logger)
    {
        var dataSource = Mock.Of<IConfiguredDataSource>(d => d.PackageId == new DataSourcePackageId("Pelvazo.DataSource.SageX3"));
        var provider = new ValidatingSourceDimensionsProvider(new Index { ["Pelvazo.DataSource.SageX3"] = new[] { connector } },
            null, Mock.Of<IReadOnlyModel>(), Mock.Of<IDataSourceRuleSet>(), Mock.Of<IWarehouseUsageRuleSet>());
        var controller = new SourceDimensionsController(dataSource, provider, Mock.Of<IModellerViewScopedBackgroundRunner>(), logger);
        // Only the Data part of the controller's result is returned; the tests assert on its
        // concrete type.
        return (await controller.AvailableDimensions(SourceDimensionType.Financial, CancellationToken.None)).Data;
    }

    [Fact]
    public async Task The_screen_lists_the_dimensions_the_connector_reports_or_the_connectors_error_unlogged()
    {
        var reported = new[] { new DimensionViewModel { Id = "DEPT", Name = "Department", IsExisting = true }, new DimensionViewModel { Id = "PROJ", Name = "Project" } };
        var connector = new Mock<IHasSourceDimensions>();
        connector.Setup(c => c.DimensionType).Returns(SourceDimensionType.Financial);
        connector.Setup(c => c.BuildDimensionViewModels(It.IsAny<IConfiguredDataSource>(), It.IsAny<CancellationToken>()))
            .ReturnsAsync((IReadOnlyList<DimensionViewModel>)reported);
        var logger = new Mock<ILogger>();

        // A successful answer is a DimensionsResultViewModel that carries the connector's list as
        // the same instance, not a copy.
        var listed = Assert.IsType<DimensionsResultViewModel>(await AvailableFinancialDimensions(connector.Object, logger.Object));
        Assert.True(listed.IsSuccess);
        Assert.Same(reported, listed.Dimensions);

        // A connector that cannot reach its source answers with its message; that is no server fault, so nothing is logged.
        connector.Setup(c => c.BuildDimensionViewModels(It.IsAny<IConfiguredDataSource>(), It.IsAny<CancellationToken>()))
            .ThrowsAsync(new DataSourceException("The source is offline"));
        var failed = Assert.IsType<DimensionsErrorResultViewModel>(await AvailableFinancialDimensions(connector.Object, logger.Object));
        Assert.Equal((false, "The source is offline"), (failed.IsSuccess, failed.ErrorMessage));
        // The logger mock has no setups, so this also proves the success path made no logging
        // calls.
        logger.VerifyNoOtherCalls();
    }
}
