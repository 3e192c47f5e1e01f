/*
 * Declares setting an AggregationTemplate on an aggregate step. One overload finds the step by
 * Guid. The other takes the step itself and an IAddAndUpdateColumnsStepCascader from the caller,
 * so the cascader can be chosen per call.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISetAggregateStepTemplateUpdater
{
    void SetTemplate(IPipeline pipeline, Guid stepId, AggregationTemplate template);
    void SetTemplate(
        IPipeline pipeline,
        IAggregateStep step,
        AggregationTemplate template,
        IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader);
}
