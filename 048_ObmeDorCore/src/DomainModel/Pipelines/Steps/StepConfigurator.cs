/*
 * Applies step-specific setup to a step within a pipeline, and of all step kinds only history
 * steps get any work. A history step is hydrated with references built from the pipeline and given
 * a default history table when none is named. Its revision column is added as an analytics key
 * when the pipeline has a primary key column. It is then passed to the reporting format setter.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public class StepConfigurator : IStepConfigurator
{
    public StepConfigurator(
        IHistoryStepHydrater historyStepHydrater,
        IHistoryReportingFormatSetter historyReportingFormatSetter,
        IPipelineReferenceFactory pipelineReferenceFactory)
    {
        this.historyStepHydrater = historyStepHydrater;
        this.historyReportingFormatSetter = historyReportingFormatSetter;
        this.pipelineReferenceFactory = pipelineReferenceFactory;
    }
    
    /// <summary>
    /// Every other case is an empty handler, so adding work for another step kind means filling in
    /// its lambda here.
    /// </summary>
    public void ConfigureStep(IPipeline pipeline, IStepState step) => 
        step.Switch(
            initialMapping: _ => { },
            initialPassthrough: _ => { },
            mapping: _ => { },
            sql: _ => { },
            union: _ => { },
            aggregate: _ => { },
            unpivot: _ => { },
            history: history => ConfigureHistoryStep(pipeline, history),
            cdm: _ => { },
            classification: _ => { },
            rest: _ => { },
            forecasting: _ => { }
        );

    private void ConfigureHistoryStep(IPipeline pipeline, HistoryStepState historyStepState)
    {
        var history = Hydrate(pipeline, historyStepState);
        var historyRevisionColumn = history.HistorySettings.RevisionColumnSettings;
        
        // When the physical name is null or empty, the default table is named from the pipeline's
        // derived database name.
        if(history.HistoryTableId.PhysicalName.IsNullOrEmpty())
        {
            history.HistoryTableId = new HistoryTableId(pipeline.DerivedPipelineName.Database.Value);
        }

        // The revision column becomes a key only when the pipeline already has a primary key
        // column.
        if (pipeline.Analytics.PrimaryKeyColumnId != null)
        {
            pipeline
                .Analytics
                .AddKey(CreateReference(historyRevisionColumn));
        }
        historyReportingFormatSetter.InitialConfigure(pipeline, history);
    }

    private IHistoryStep Hydrate(
        IPipeline pipeline,
        HistoryStepState step) => 
        historyStepHydrater
            .Hydrate(
                step,
                new InstanceRelationshipProviderReference(pipeline.State),
                new IsParentPipelineJudge(pipeline.Id),
                pipelineReferenceFactory);

    private static LocalColumnReference CreateReference(RevisionColumnSettings revisionColumn) =>
        new (revisionColumn.OutputColumnId, revisionColumn.Name.Display,
            revisionColumn.Name.Database);

    private readonly IHistoryStepHydrater historyStepHydrater;
    private readonly IHistoryReportingFormatSetter historyReportingFormatSetter;
    private readonly IPipelineReferenceFactory pipelineReferenceFactory;
}
