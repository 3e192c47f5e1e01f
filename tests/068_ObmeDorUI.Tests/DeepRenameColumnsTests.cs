/*
 * Drives the deep rename command end to end with mocked pipeline pieces. A factory mock hands the
 * command a calculated out-column view model built around one step and one column. The test then
 * inspects the calculation's name and the call the database name updater received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Commands.Pipeline.Experimental;
using ObmeDor.UI.Models.OutColumn;
using ObmeDor.UI.Validation;
using Xunit;

public class DeepRenameColumnsTests
{
    // A calculated column stored in the warehouse under an overridden name is renamed there to its display name,
    // and the database name change is cascaded from its step with the step's snapshot taken before the change.
    [Fact]
    public async System.Threading.Tasks.Task An_overridden_database_name_is_renamed_to_the_display_name_and_cascaded()
    {
        // The display name and the database name differ, which is what makes this column one to
        // rename.
        var name = new DatabaseObjectName(new DisplayName("Net Sales"), new DatabaseName("NETSLS"));
        var column = new Column(new ColumnId("Net"), name, new IntegerDataType());
        var stepId = Guid.NewGuid();
        var step = Mock.Of<IStep>(s => s.Id == stepId && s.GetSchema() == new PipelineTableSchema(new IColumn[] { column }));
        var pipeline = Mock.Of<IPipeline>(p => p.Steps == new[] { step } && p.Schema == new PipelineTableSchema(new IColumn[] { column }));
        var calculation = new Mock<IHydratedCalculationSettings>();
        // SetupProperty lets the command assign a new Name and lets the test read it back
        // afterwards.
        calculation.SetupProperty(c => c.Name, name);
        // The snapshotter returns this fixed instance for the step, so the cascade verification
        // below can match it.
        var snapshot = new StepSnapshot(stepId, null, null, null);
        var updater = new Mock<IChangeColumnDisplayAndDatabaseNameUpdater>();
        var model = new CalculatedOutColumnViewModel(calculation.Object, column, Mock.Of<IChangeColumnStepCascader>(), Mock.Of<IChangeColumnNameUpdater>(),
            updater.Object, Mock.Of<IStepSnapshotter>(s => s.TakeSnapshot(step) == snapshot), step, pipeline);

        // The command is given a pipeline whose only step holds the column, and a factory that
        // maps that step and column to the view model above.
        await new DeepRenameColumnsCommand(new ValidationRunner(Mock.Of<IViewStateValidationManager>(), Serilog.Core.Logger.None), pipeline,
            new DeepRenameColumns(Mock.Of<IOutColumnViewModelFactory>(f => f.CreateOutColumnModel(step, column) == model))).Execute();

        Assert.True(calculation.Object.Name.ShouldUseDisplayForDatabase);
        Assert.Equal("Net Sales", calculation.Object.Name.Database.Value);
        // The cascade receives the pipeline, the step's id, exactly one column id (Net) and the
        // snapshot the snapshotter returned.
        updater.Verify(u => u.CascadeColumnDatabaseNameChanges(pipeline, stepId, It.Is<IReadOnlyList<ColumnId>>(ids => ids.Single() == new ColumnId("Net")), snapshot));
    }
}
