/*
 * Changes column ids across a pipeline, starting at a given step. For each old-to-new pair, it
 * first clones the column's analytics and moves its translations onto the new id. It then cascades
 * through the steps and applies every mapping to each step it visits. The cascade starts from the
 * step just before the given one. The class is registered as one shared instance and holds only
 * its injected collaborators.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

[SingleInstance(As = new [] {typeof(IChangeColumnIdUpdater)})]
public class ChangeColumnIdUpdater : IChangeColumnIdUpdater
{
    private readonly IMapColumnAnalyticsUpdater mapColumnAnalyticsUpdater;
    private readonly IMapColumnTranslationsUpdater translationsUpdater;
    private readonly ChangeColumnIdStepUpdater changeColumnIdStepUpdater;

    public ChangeColumnIdUpdater(IMapColumnAnalyticsUpdater mapColumnAnalyticsUpdater, 
        IMapColumnTranslationsUpdater translationsUpdater,
        ChangeColumnIdStepUpdater changeColumnIdStepUpdater)
    {
        this.translationsUpdater = translationsUpdater;
        this.changeColumnIdStepUpdater = changeColumnIdStepUpdater;
        this.mapColumnAnalyticsUpdater = mapColumnAnalyticsUpdater;
    }
        
    public void ChangeIdFromStep(IPipeline pipeline, IStep step, ColumnId oldColumnId, ColumnId newColumnId)
    {
        // The single pair is wrapped in a one-item sequence, so both overloads share the same
        // path.
        ChangeIdFromStep(pipeline, step, (oldColumnId, newColumnId).ToEnumerable());
    }
        
    public void ChangeIdFromStep(IPipeline pipeline, IStep step, IReadOnlyList<(ColumnId OldColumnId, ColumnId NewColumnId)> mappings)
    {
        foreach (var (oldColumnId, newColumnId) in mappings)
        {
            this.mapColumnAnalyticsUpdater.CloneToColumn(pipeline, oldColumnId, newColumnId);
            this.translationsUpdater.MoveTranslationsToColumn(pipeline, oldColumnId, newColumnId);
        }

        // Takes the id of the step immediately before the given step, e.g. with steps A, B, C and
        // step B this gives A; when no step precedes it, LastOrDefault yields the default id.
        var firstStepAffected = pipeline.Steps.Before(step)
            .Select(s => s.Id)
            .LastOrDefault();
            
        var stepCascader = new StepCascader(new StepIteratorFactory(pipeline).CreateStepIterator(firstStepAffected), 
            (s, previousSchema) =>
        {
            // Each visited step receives every mapping, in list order.
            foreach(var mapping in mappings)
            {
                changeColumnIdStepUpdater.Update(s, mapping);
            }
        });

        stepCascader.Update();
    }

    public void ChangeIdAfterStep(IPipeline pipeline, IStep step, ColumnId oldColumnId, ColumnId newColumnId)
    {
        // When the step is the last one, nothing happens: no analytics, translations or steps are
        // touched.
        var nextStep = pipeline.Steps.After(step).FirstOrDefault();
        if (nextStep != null)
        {
            ChangeIdFromStep(pipeline, nextStep, oldColumnId, newColumnId);
        }
    }
}
