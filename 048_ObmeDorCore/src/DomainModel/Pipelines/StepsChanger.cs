/*
 * Applies step changes to a pipeline by forwarding each call to the pipeline's State, and is
 * registered as a single instance for IStepsChanger.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = [typeof(IStepsChanger)])]
    public class StepsChanger : IStepsChanger
    {
        public void AddStep(IPipeline pipeline, IStepState stepState)
        {
            pipeline.State.AddStep(stepState);
        }

        public void InsertStep(IPipeline pipeline, Guid previousStepId, IStepState step)
        {
            pipeline.State.InsertStep(previousStepId, step);
        }

        public void RemoveStep(IPipeline pipeline, Guid stepId)
        {
            pipeline.State.RemoveStep(stepId);
        }
    }
}
