/*
 * Runs the chart defaults command on a line chart's appearance and checks that it turns on the
 * primary X axis ticks. It then checks that Revert turns the ticks off again.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Presentation.Charts;
using GarmeFen.Presentation.Charts.Commands;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Moq;
using Xunit;

// Chart defaults applied to a chart and undone.
public class ChartsDefaultsCommandTests
{
    // Resources look their type info up on construction (as ChartCommandTests sets it up).
    public ChartsDefaultsCommandTests()
    {
        var builder = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder();
        builder.RegisterInstance(Mock.Of<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>(p =>
            p.Assemblies == new[] { typeof(Resource).Assembly, typeof(Theme).Assembly })).As<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>();
        builder.RegisterAttributedClasses(typeof(Resource).Assembly, typeof(Theme).Assembly);
        ResourceTypeInfoManager.Instance = builder.Build().Resolve<IResourceTypeInfoManager>();
    }

    [Fact]
    public void RevertPutsBackThePrimaryAxisValues()
    {
        var appearance = new ChartAppearanceSettings { ChartType = ChartType.Line };
        var viewState = new Mock<IChartViewState>();
        // ResourceTheme returns a fresh Theme rather than Moq's null default.
        viewState.Setup(v => v.ResourceTheme).Returns(new Theme());
        var command = new ChartsDefaultsCommand(appearance, viewState.Object);

        // Execute must set the ticks first, so that Revert has a change to undo.
        command.Execute();
        Assert.True(appearance.XAxes.Primary.DisplayTicks);
        command.Revert();

        // After Execute then Revert, the ticks must be off again.
        Assert.False(appearance.XAxes.Primary.DisplayTicks);
    }
}
