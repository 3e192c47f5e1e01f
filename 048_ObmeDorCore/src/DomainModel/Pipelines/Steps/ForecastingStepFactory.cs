/*
 * Creates a forecasting step state whose input schema is the previous step's schema.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(ForecastingStepFactory) })]
	public class ForecastingStepFactory : IStepFactory
	{
		public IStepState CreateStep(Guid newStepId, string name, IStep previousStep)
		{
			return new ForecastingStepState(newStepId, name, previousStep.GetSchema());
		}
	}
}
