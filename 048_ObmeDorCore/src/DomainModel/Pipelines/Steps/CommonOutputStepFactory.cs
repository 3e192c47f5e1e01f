/*
 * Creates the common output step state from the final step's schema and carries that step's
 * per-column data info over into it.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(CommonOutputStepFactory) })]
	public class CommonOutputStepFactory :  IStepFactory
	{
		// IStepFactory callers get the typed overload below, so both routes build the same state.
		IStepState IStepFactory.CreateStep(Guid newStepId, string name, IStep finalStep) => CreateStep(newStepId, name, finalStep);

		public CommonOutputStepState CreateStep(Guid newStepId, string name, IStep finalStep)
		{
			var newStep = new CommonOutputStepState(newStepId, name, finalStep.GetSchema());

			// Copies the data info for each input column, using the same column id in both steps.
			newStep.InputSchema.Columns.ForEach(c => newStep.DataInfo[c.Id] = finalStep.DataInfo[c.Id]);

			return newStep;
		}
	}
}
