/*
 * Creates a classification step state for IStepFactory callers, taking its input schema from the
 * previous step; it is registered under its own concrete type.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(ClassificationStepFactory) })]
	public class ClassificationStepFactory : IStepFactory
	{
		public IStepState CreateStep(Guid newStepId, string name, IStep previousStep)
		{
			return new ClassificationStepState(newStepId, name, previousStep.GetSchema());
		}
	}
}
