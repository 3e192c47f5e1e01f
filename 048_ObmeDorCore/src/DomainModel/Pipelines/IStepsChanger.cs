/*
 * Adds, inserts relative to a previous step id, or removes steps on a given pipeline.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IStepsChanger
	{
		void AddStep(IPipeline pipeline, IStepState stepState);

		void InsertStep(IPipeline pipeline, Guid previousStepId, IStepState step);

		void RemoveStep(IPipeline pipeline, Guid stepId);
	}
}
