/*
 * Gives the settings provider a date-pipelines provider that returns an empty sequence for the
 * model. It checks that the result is still a settings object, with Enabled false.
 */
using System.Linq;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// The model-wide date filter settings the provider reads from the model's date pipelines.
/// </summary>
public class GlobalDateFilterSettingsProviderTests
{
    [Fact]
    public void A_model_without_date_pipelines_gives_disabled_settings()
    {
        var model = Mock.Of<IReadOnlyModel>();
        var provider = new GlobalDateFilterSettingsProvider(Mock.Of<IDatePipelinesProvider>(p =>
            p.GetDatePipelines(model) == Enumerable.Empty<IPipeline<IFromDateSettingsLoader>>()));

        var settings = provider.GetGlobalDateFilterSettings(model);

        // With nothing to read, the provider returns an object, not null.
        Assert.NotNull(settings);
        Assert.False(settings.Enabled);
    }
}
