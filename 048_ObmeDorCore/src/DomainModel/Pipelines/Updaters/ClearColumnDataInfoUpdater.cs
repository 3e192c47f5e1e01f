/*
 * Sets the data info entry for one column to null on a given step and then on each step the
 * iterator returns after it, so that column has no stored data info from that step on.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

/// <summary>
/// Registered as a single shared instance; it keeps no state.
/// </summary>
[SingleInstance(As = new[] {typeof(IClearColumnDataInfoUpdater)})]
public class ClearColumnDataInfoUpdater : IClearColumnDataInfoUpdater
{
    public void ClearColumnDataInfo(IPipeline pipeline, ColumnId columnId, Guid stepId)
    {
        var step = pipeline[stepId];
        ClearDataInfo(step.DataInfo, columnId);
        new StepsAfterStepIterator(pipeline, step).Steps.ForEach(s => ClearDataInfo(s.DataInfo, columnId));
    }

    private static void ClearDataInfo(IStepDataInfo dataInfo, ColumnId columnId)
    {
        dataInfo[columnId] = null;
    }
}
