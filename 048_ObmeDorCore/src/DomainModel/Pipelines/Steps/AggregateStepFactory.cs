/*
 * Builds a new aggregate step state whose input schema is whatever the previous step's GetSchema
 * returns, and is registered once behind IAggregateStepFactory.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(IAggregateStepFactory) })]
	public class AggregateStepFactory : IAggregateStepFactory
	{
		public AggregateStepState CreateAggregateStep(Guid newStepId, string name, IStep previousStep)
		{
			return new AggregateStepState(newStepId, name, previousStep.GetSchema());
		}
	}
}
