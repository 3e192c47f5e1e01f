/*
 * Checks chart commands and the undo/redo command stack. The constructor builds a dependency
 * container from the attributed classes in the resource and theme assemblies, then installs its
 * resource type info manager as the process-wide instance. Because xUnit constructs the class once
 * per test, the manager is installed before every test. The stack tests use CommandStack directly
 * and do not need a chart.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.Charts;
using GarmeFen.Presentation.Charts.Commands;
using GarmeFen.Presentation.Commands;
using GarmeFen.Resources;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Reflection.Assemblies;
using Xunit;

// The ribbon's legend placement command writes the chart's theme through the chart view state, which reads the
// placement back; undoing it returns to the default placement.
public class ChartCommandTests
{
    private class PortalAssemblies : IPelvazoAssemblyProvider
    {
        /// <summary>
        /// Lists the assemblies whose types the container may discover.
        /// </summary>
        public IEnumerable<Assembly> Assemblies => new[] { typeof(Resource).Assembly, typeof(Theme).Assembly };
    }

    public ChartCommandTests()
    {
        var builder = new AutofacContainerBuilder();
        builder.RegisterInstance(new PortalAssemblies()).As<IPelvazoAssemblyProvider>();
        builder.RegisterAttributedClasses(typeof(Resource).Assembly, typeof(Theme).Assembly);
        // Replaces a process-wide static, so every later test in the process sees this manager.
        ResourceTypeInfoManager.Instance = builder.Build().Resolve<IResourceTypeInfoManager>();
    }

    [Fact]
    public void LegendPlacementIsSetOnTheChartThemeAndUndone()
    {
        var cellSetViewState = new Mock<ICellSetViewState>();
        // The chart view state reads its theme from the cell set view state, so the mock supplies
        // a fresh Theme.
        cellSetViewState.Setup(v => v.ResourceTheme).Returns(new Theme());
        var chart = new ChartViewState(cellSetViewState.Object, null);
        var command = new LegendPlacementCommand(chart) { LegendPlacement = LegendPlacement.BottomCenter };

        command.Execute();
        Assert.Equal(LegendPlacement.BottomCenter, chart.LegendPlacement);

        command.Revert();
        // RightTop is the placement a fresh theme reports, so Revert restores the value that was
        // there before Execute.
        Assert.Equal(LegendPlacement.RightTop, chart.LegendPlacement);
    }

    [Fact]
    public async Task LegendTitleIsSetAgainWhenRedoneAfterUndo()
    {
        var appearance = new ChartAppearanceSettings();
        var commands = new CommandStack();

        await commands.Execute(new LegendTitleCommand(appearance) { Title = "Regions" });
        await commands.Undo();
        // Redo runs the command again after the undo, so the title is applied a second time.
        await commands.Redo();

        Assert.Equal("Regions", appearance.LegendTitle.Value);
    }

    [Fact]
    public async Task UndoOfACommandThatCannotBeRevertedLeavesItApplied()
    {
        var commands = new CommandStack();
        await commands.Execute(new RefreshCommand());

        // Undo throws for a command that has no revert, and the command stays applied.
        await Assert.ThrowsAsync<System.NotSupportedException>(() => commands.Undo());

        // The command remains on the undo side, and nothing moves to the redo side.
        Assert.True(commands.CanUndo);
        Assert.False(commands.CanRedo);
    }

    /// <summary>
    /// Implements only Execute, with no way to revert.
    /// </summary>
    private class RefreshCommand : Pelvazo.Web.Core.Commands.IAsyncCommand
    {
        public Task Execute() => Task.CompletedTask;
    }
}
