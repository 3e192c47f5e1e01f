/*
 * Creates an unpivot step state whose input schema is the previous step's schema.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(IUnpivotStepFactory) })]
	public class UnpivotStepFactory : IUnpivotStepFactory
	{
		public UnpivotStepState CreateUnpivotStep(Guid newStepId, string name, IStep previousStep)
		{
			return new UnpivotStepState(newStepId, name, previousStep.GetSchema());
		}
	}
}
