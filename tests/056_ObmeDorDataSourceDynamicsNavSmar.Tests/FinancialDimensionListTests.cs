/*
 * Builds the dimension list shown to the user from the dimensions the source reports. The path
 * goes through the real client, caching wrapper and converter down to a mocked proxy. The host
 * client mock runs whatever delegate it receives against the proxy, so the real request path is
 * exercised. The data source already records DEPT with a pipeline reference. That reference
 * resolves to deptPipeline, and the resolver confirms the pipeline comes from the dimension table;
 * that confirmation is what marks DEPT as existing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart;
using ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsNav.Api.ReportingDimensions.FinancialDimensions;
using Xunit;
using ApiDto = Pelvazo.DataSource.Api.Common.Dto;
using NavDto = Pelvazo.DataSource.DynamicsNav.Api.Dto;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Tests;

public class FinancialDimensionListTests
{
    [Fact]
    public async Task The_dimensions_the_source_reports_are_listed_by_name_with_the_ones_already_added_marked()
    {
        // The host side: the data-source process's NAV proxy answers with the source's dimensions.
        var settings = new ApiDto.DataSourceSettingCollection();
        var proxy = new Mock<IDynamicsNavDimensionsProxy>();
        // Reported in the order PROJECT, DEPT. The assertion expects DEPT first, so the builder
        // reorders the list.
        proxy.Setup(p => p.GetDimensions(settings, It.IsAny<CancellationToken>())).ReturnsAsync(new[]
        {
            new NavDto.DynamicsNavDimension("PROJECT", "Project"),
            new NavDto.DynamicsNavDimension("DEPT", "Department"),
        });
        var host = new Mock<IDataSourceClient>();
        // Replaces the cross-process call: the delegate the client passes is invoked directly on
        // the proxy with the caller's token.
        host.Setup(c => c.Get(It.IsAny<IDataSourceProxyConnectionInfo>(),
                It.IsAny<Func<IDynamicsNavDimensionsProxy, CancellationToken, Task<IEnumerable<NavDto.DynamicsNavDimension>>>>(),
                It.IsAny<TimeSpan>(), It.IsAny<CancellationToken>()))
            .Returns((IDataSourceProxyConnectionInfo _, Func<IDynamicsNavDimensionsProxy, CancellationToken, Task<IEnumerable<NavDto.DynamicsNavDimension>>> call,
                TimeSpan _, CancellationToken ct) => call(proxy.Object, ct));

        // The model already holds the department pipeline, recorded on the data source when it was added.
        var deptPipeline = Mock.Of<IPipeline>();
        var deptReference = Mock.Of<IPipelineReferenceState>();
        var dataSource = new Mock<IConfiguredDataSource>();
        dataSource.Setup(d => d.Id).Returns(new DomainObjectId(Guid.NewGuid()));
        // The recorded dimension carries deptReference. The reference factory below turns it into
        // a valid reference that resolves to deptPipeline.
        dataSource.Setup(d => d.KnownSourceDimensions).Returns(new KnownSourceDimensions(new[]
        {
            new SourceDimension("Department", "Department", "DEPT", SourceDimensionType.Financial, true, deptReference),
        }, null));
        var model = Mock.Of<IReadOnlyModel>(m => m.SourceDimensionsVersion == 2);
        var references = Mock.Of<IPipelineReferenceFactory>(f =>
            f.CreatePipelineReference(deptReference) == Mock.Of<IPipelineReference>(r => r.IsValid && r.Resolve() == deptPipeline));
        var resolver = new Mock<IDynamicsNavFinancialDimensionPipelineResolver>();
        // Answers true for deptPipeline whatever the dimension. Any other pipeline gets the mock's
        // default answer, false.
        resolver.Setup(r => r.IsFromDimensionTable(model, deptPipeline, dataSource.Object, It.IsAny<IDynamicsNavDimension>())).Returns(true);

        // The caching wrapper is real and its invalidator is a mock, so repeated reads during the
        // build can be served from the cache.
        var dimensions = new CachingDynamicsNavDimensions(new DynamicsNavDimensionsClient(host.Object),
            Mock.Of<IDataSourceSettingsCollectionConverter>(c => c.ToSerializationModel(It.IsAny<IDataSourceSettingCollection>()) == settings),
            new DynamicsNavDimensionsConverter(), Mock.Of<ICacheInvalidator>());
        var list = await new DynamicsNavDimensionViewModelBuilder(model, resolver.Object, dimensions, references)
            .Build(dataSource.Object, CancellationToken.None);

        // Each name combines the dimension's name with its code in parentheses. Only DEPT, the
        // dimension with a resolved pipeline, is marked existing.
        Assert.Equal(new[] { ("DEPT", "Department (DEPT)", true), ("PROJECT", "Project (PROJECT)", false) },
            list.Select(d => (d.Id, d.Name, d.IsExisting)));
        // The proxy is called once for the whole build.
        proxy.Verify(p => p.GetDimensions(settings, It.IsAny<CancellationToken>()), Times.Once);
    }
}
