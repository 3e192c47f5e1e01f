/*
 * Creates a REST step state whose input schema is the previous step's schema.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(RestStepFactory) })]
	public class RestStepFactory : IStepFactory
	{
		public IStepState CreateStep(Guid newStepId, string name, IStep previousStep)
		{
			return new RestStepState(newStepId, name, previousStep.GetSchema());
		}
	}
}
