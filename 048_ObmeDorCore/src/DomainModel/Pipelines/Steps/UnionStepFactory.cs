/*
 * Creates a union step state from the previous step's schema; registered as itself and as
 * IUnionStepFactory.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(UnionStepFactory), typeof(IUnionStepFactory) })]
	public class UnionStepFactory : IUnionStepFactory, IStepFactory
	{
		// IStepFactory callers are forwarded to the typed overload below.
		IStepState IStepFactory.CreateStep(Guid newStepId, string name, IStep previousStep) => CreateStep(newStepId, name, previousStep);

		public UnionStepState CreateStep(Guid newStepId, string name, IStep previousStep)
		{
			return new UnionStepState(newStepId, name, previousStep.GetSchema());
		}
	}
}
