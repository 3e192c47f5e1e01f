/*
 * Checks which parameters a pipeline sees. The provider always gives the model's parameters, and
 * for a data-source query loader it adds the resolved data source's parameters. A resolver built
 * from that list answers lookups by name.
 */
using System.Linq;
using Moq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using Xunit;

namespace ObmeDor.Core.Tests;

public class PipelineParametersTests
{
    /// <summary>
    /// Mocks a parameter with only a name and a value set.
    /// </summary>
    private static IParameter Parameter(string name, string value) =>
        Mock.Of<IParameter>(p => p.Name == new ParameterName(name) && p.Value == value);

    [Fact]
    public void A_query_loader_sees_its_data_sources_parameters_before_the_models_and_other_loaders_the_models_only()
    {
        var model = Mock.Of<IReadOnlyModel>(m => m.Parameters == new[] { Parameter("TimeZone", "UTC"), Parameter("Company", "model") });
        var dataSource = Mock.Of<IConfiguredDataSource>(d => d.Parameters == new[] { Parameter("SourceTimeZone", "CET"), Parameter("Company", "source") });
        var queryLoader = Mock.Of<IFromDataSourceQueryLoader>(l => l.DataSource == Mock.Of<IDataSourceReference>(r => r.IsValid && r.Resolve() == dataSource));
        var provider = new PipelineParametersProvider(model);

        var resolver = new ParameterResolver(provider.ParametersFor(Mock.Of<IPipeline>(p => p.Loader == queryLoader)));

        // Company is defined by both the model and the data source, and the data source's value
        // wins.
        Assert.Equal("source", resolver.Resolve(new ParameterName("Company")).OrNull().Value);
        // SourceTimeZone exists only on the data source, so it is found through the loader's
        // resolved reference.
        Assert.Equal("CET", resolver.Resolve(new ParameterName("SourceTimeZone")).OrNull().Value);
        Assert.Equal("UTC", resolver.Resolve(new ParameterName("TimeZone")).OrNull().Value);
        // A pipeline loader has no data source, so it sees only the model's parameters, in the
        // model's order.
        Assert.Equal(new[] { "TimeZone", "Company" },
            provider.ParametersFor(Mock.Of<IPipeline>(p => p.Loader == Mock.Of<IFromPipelineLoader>())).Select(p => p.Name.Value));
    }
}
