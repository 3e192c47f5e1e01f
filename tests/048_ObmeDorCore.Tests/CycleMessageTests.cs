/*
 * Builds the modeller container with a mocked model and settings store, and sets up two mocked
 * pipelines whose dependencies point at each other. The from-pipeline loader rule set then
 * supplies its rules, the validator runs them, and the log properties builder formats the single
 * result as text.
 */
using System.Linq;
using System.Threading;
using Moq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Loader;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// A from-pipeline loader's rule set and the validator as the container builds them; a loader that reads a
/// pipeline which reads it back is reported with its caption, naming the pipelines in the cycle (quoted and
/// delimited by ValidationCodeText's identifier texts).
/// </summary>
public class CycleMessageTests
{
    [Fact]
    public void A_loader_in_a_dependency_cycle_is_reported_with_the_pipelines_of_the_cycle()
    {
        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(Mock.Of<IReadOnlyModel>(m => m.DataScripts == new IDataScript[0]));
        // Every system setting read through the store returns "1", whatever setting is asked for.
        builder.RegisterInstance(Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "1"));
        var container = builder.Build();

        // Sales is a full Mock so its Dependencies can be set once customers exists, closing the
        // cycle Sales to Customers to Sales.
        var sales = new Mock<IPipeline>();
        var customers = Mock.Of<IPipeline>(p => p.Dependencies == new[] { sales.Object } && p.DataScriptDependencies == new IDataScript[0] &&
            p.Name == new PipelineName(new LocalizableString("Customers"), new DatabaseName("Customers"), false));
        sales.Setup(p => p.Dependencies).Returns(new[] { customers });
        sales.Setup(p => p.DataScriptDependencies).Returns(new IDataScript[0]);
        sales.Setup(p => p.Name).Returns(new PipelineName(new LocalizableString("Sales"), new DatabaseName("Sales"), false));
        // The loader depends on Customers and its source reference is valid, so the test expects
        // the cycle to be the only finding.
        var loader = Mock.Of<IFromPipelineLoader>(l => l.Dependencies == new[] { customers } &&
            l.SourcePipeline == Mock.Of<IPipelineReference>(r => r.IsValid));
        var context = new ValidationContext { Pipeline = sales.Object, Loader = loader };
        var rules = container.Resolve<IFromPipelineLoaderSourceRuleSet>().GetRules(context, loader).ToArray();

        var result = Assert.Single(container.Resolve<IValidator>().Validate(new RuleSet(rules), CancellationToken.None).ToList());

        Assert.Equal(ValidationCode.LoaderDependencyCycle, result.Code);
        // Either order of the two names is accepted, so the message may start the cycle at either
        // pipeline.
        Assert.Matches("^The loader takes part in a dependency cycle: (\"Sales\", \"Customers\"|\"Customers\", \"Sales\")\\.$",
            container.Resolve<IValidationLogPropertiesBuilder>().GetFormattedMessage(result));
    }
}
