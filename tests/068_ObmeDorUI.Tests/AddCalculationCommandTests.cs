/*
 * Runs AddCalculationCommand on a mocked pipeline with one step and checks three effects. A SQL
 * expression calculation joins the step's calculation settings under a name not yet used in the
 * step's schema. The add-column cascader is told of the new column after that step. Validation is
 * stopped and then restarted in the background.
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
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Validation;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests;

public class AddCalculationCommandTests
{
    [Fact]
    public void A_calculated_column_is_added_to_the_step_under_a_free_name_passed_on_and_the_model_validated_again()
    {
        // The step already shows a column under the default calculation name.
        var stepId = Guid.NewGuid();
        // Existing already displays the default calculation name, so the name generator moves on
        // to that name followed by " 2".
        var step = Mock.Of<IStep>(s => s.Id == stepId && s.GetSchema() == new PipelineTableSchema(new IColumn[]
            { new Column(new ColumnId("Existing"), new DisplayName(ColumnText.Calculation_DefaultName), new IntegerDataType()) }));
        var settings = new CalculationTransformSettings();
        var pipeline = new Mock<IPipeline>();
        pipeline.Setup(p => p[stepId]).Returns(step);
        // The step's state is found by the same ID, so the command writes into this settings
        // object, which the test reads afterwards.
        pipeline.Setup(p => p.State.Steps).Returns(new[] { Mock.Of<IStepState>(s => s.Id == stepId && s.CalculationTransformSettings == settings) });
        var cascader = new Mock<IAddColumnStepCascader>();
        var calls = new List<string>();
        var validation = new Mock<IViewStateValidationManager>();
        validation.Setup(v => v.Stop()).Callback(() => calls.Add("stop"));
        // The count is read when validation restarts, so "1 calculation" shows the column was
        // added before validation ran again.
        validation.Setup(v => v.ValidateInBackground()).Callback(() => calls.Add($"validate with {settings.ColumnSettings.Count} calculation"));

        new AddCalculationCommand(new AddCalculationUpdater(cascader.Object, new UniqueNameGenerator()),
            new ValidationRunner(validation.Object, Mock.Of<ILogger>()), pipeline.Object) { StepId = stepId, ColumnId = "Net" }.Execute();

        var added = Assert.IsType<SqlExpressionCalculationSettings>(settings.ColumnSettings.Single());
        Assert.Equal(new ColumnId("Net"), added.OutputColumnId);
        Assert.Equal(ColumnText.Calculation_DefaultName + " 2", added.Name.Display.Value);
        // The cascader receives only the new column's ID, together with the step and pipeline the
        // column was added to.
        cascader.Verify(c => c.CascadeAddColumnsAfterStep(It.Is<IReadOnlyList<ColumnId>>(ids => ids.Single() == new ColumnId("Net")), step, pipeline.Object));
        Assert.Equal(new[] { "stop", "validate with 1 calculation" }, calls);
    }
}
