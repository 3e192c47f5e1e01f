/*
 * Creates mapping step states from the previous step's schema; registered under both its own type
 * and IMappingStepFactory.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(MappingStepFactory), typeof(IMappingStepFactory) })]
	public class MappingStepFactory : IMappingStepFactory, IStepFactory
	{
		// The IStepFactory route forwards to the typed overload, so both build the same state.
		IStepState IStepFactory.CreateStep(Guid newStepId, string name, IStep previousStep) => CreateStep(newStepId, name, previousStep);

		public MappingStepState CreateStep(Guid newStepId, string name, IStep previousStep)
		{
			var newStep = new MappingStepState(newStepId, name, previousStep.GetSchema());

			// Copies the previous step's data info for every input column, keyed by the same
			// column id.
			newStep.InputSchema.Columns.ForEach(c => newStep.DataInfo[c.Id] = previousStep.DataInfo[c.Id]);

			return newStep;
		}
	}
}
