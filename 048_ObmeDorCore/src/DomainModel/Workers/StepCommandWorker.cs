/*
 * Finds the id of the step directly before a given step in the pipeline's step list.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Workers
{
	internal class StepCommandWorker
	{
		private readonly IPipeline _pipeline;

		public StepCommandWorker(IPipeline pipeline)
		{
			_pipeline = pipeline;
		}

		public Guid GetIdOfPrecedingStep(Guid stepId)
		{
			int stepIndex = _pipeline.Steps.IndexOf(s => s.Id == stepId);

			// The first step has no predecessor, so Guid.Empty stands for none.
			if (stepIndex == 0)
			{
				return Guid.Empty;
			}

			IStep precedingStep = _pipeline.Steps[index: stepIndex - 1];

			return precedingStep.Id;
		}
	}
}
