/*
 * Tests step insertion through the real InsertStepCommand, StepAdder and
 * ConfiguredAggregateStepFactory, with their dependencies mocked. Every mock that marks a stage of
 * the work appends a line to one shared list. The final assertion therefore checks both which
 * stages ran and their order: validation stopped, template set, step inserted, columns cascaded,
 * validation restarted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Licensing;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Step;
using ObmeDor.UI.Validation;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests;

public class InsertStepCommandTests
{
    [Fact]
    public void An_aggregate_step_is_inserted_after_the_chosen_step_under_the_callers_id_preset_and_the_model_validated_again()
    {
        var afterStepId = Guid.NewGuid();
        var addedStepId = Guid.NewGuid();
        var previousStep = Mock.Of<IStep>(s => s.Id == afterStepId);
        var schema = new PipelineTableSchema(new IColumn[] { new Column(new ColumnId("Amount"), new DisplayName("Amount"), new IntegerDataType()) });
        var pipelineId = DomainObjectId.New();
        var pipeline = new Mock<IPipeline>();
        pipeline.Setup(p => p.Id).Returns(pipelineId);
        pipeline.Setup(p => p.State).Returns(Mock.Of<IPipelineState>(s => s.Id == pipelineId && s.Name == Mock.Of<IPipelineName>(n => n.Display == new GarmeFen.Core.Localization.LocalizableString("Sales"))));
        // Indexing the pipeline by the chosen id gives the step to insert after. The added id
        // below gives the step as it looks once inserted.
        pipeline.Setup(p => p[afterStepId]).Returns(previousStep);
        var hydrated = Mock.Of<IAggregateStep>();
        var inserted = Mock.Of<IStep>(s => s.Id == addedStepId && s.GetSchema() == schema);
        pipeline.Setup(p => p[addedStepId]).Returns(inserted);

        var calls = new List<string>();
        var stateFactory = new Mock<IAggregateStepFactory>();
        // The state factory builds a real AggregateStepState from the id and name it receives, so
        // the insert callback can check the state's type, id and name.
        stateFactory.Setup(f => f.CreateAggregateStep(addedStepId, It.IsAny<string>(), previousStep))
                    .Returns((Guid id, string name, IStep _) => new AggregateStepState(id, name, schema));
        var hydrater = new Mock<IAggregateStepHydrater>();
        hydrater.Setup(h => h.Hydrate(It.IsAny<AggregateStepState>(), It.IsAny<IRelationshipProviderReference>(),
            It.IsAny<IIsParentPipelineJudge>(), It.IsAny<IPipelineReferenceFactory>())).Returns(hydrated);
        var templateUpdater = new Mock<ISetAggregateStepTemplateUpdater>();
        // The template callback records the template's string form; the expected Default is the
        // template set when the command is given none.
        templateUpdater.Setup(u => u.SetTemplate(pipeline.Object, hydrated, It.IsAny<AggregationTemplate>(), It.IsAny<IAddAndUpdateColumnsStepCascader>()))
                       .Callback((IPipeline _, IAggregateStep _, AggregationTemplate t, IAddAndUpdateColumnsStepCascader _) => calls.Add($"template {t}"));
        var stepsChanger = new Mock<IStepsChanger>();
        // The recorded line says whether the inserted state is an aggregate state, whether it
        // carries the caller's AddedStepId, and what its name is.
        stepsChanger.Setup(c => c.InsertStep(pipeline.Object, afterStepId, It.IsAny<IStepState>()))
                    .Callback((IPipeline _, Guid _, IStepState s) => calls.Add($"insert {(s is AggregateStepState ? "aggregate" : "other")} {s.Id == addedStepId} {s.Name}"));
        var cascader = new Mock<IAddAndUpdateColumnsStepCascader>();
        // The cascade is recorded with the ids of the columns it receives; the inserted step's
        // schema holds only Amount.
        cascader.Setup(c => c.CascadeAddAndUpdateColumns(It.IsAny<IReadOnlyList<ColumnId>>(), inserted, pipeline.Object))
                .Callback((IReadOnlyList<ColumnId> ids, IStep _, IPipeline _) => calls.Add("cascade " + string.Join(",", ids.Select(i => i.Value))));
        var validation = new Mock<IViewStateValidationManager>();
        // Stop and ValidateInBackground are recorded so they can be seen to bracket the whole
        // command as the first and last lines.
        validation.Setup(v => v.Stop()).Callback(() => calls.Add("stop"));
        validation.Setup(v => v.ValidateInBackground()).Callback(() => calls.Add("validate"));

        // The other constructor arguments are null; an aggregate insert runs without them.
        new InsertStepCommand(pipeline.Object,
            new StepAdder(cascader.Object, Mock.Of<IStepConfigurator>(), stepsChanger.Object),
            new ConfiguredAggregateStepFactory(stateFactory.Object, templateUpdater.Object, hydrater.Object, pipeline.Object, Mock.Of<IPipelineReferenceFactory>()),
            null, null, null, null, null, null, null, null, null,
            new ValidationRunner(validation.Object, Mock.Of<ILogger>()), Mock.Of<ILicensedFeaturesProvider>())
        {
            AfterStepId = afterStepId, AddedStepId = addedStepId, StepType = StepType.Aggregate
        }.Execute();

        // The inserted state carries the localized default step name, since the command was given
        // no name.
        Assert.Equal(new[] { "stop", "template Default", $"insert aggregate True {PipelineText.Step_Add_DefaultName}", "cascade Amount", "validate" }, calls);
    }
}
