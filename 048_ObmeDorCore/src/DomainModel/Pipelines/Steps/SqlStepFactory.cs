/*
 * Creates an SQL step state from the previous step's schema and copies that step's per-column data
 * info into it.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(SqlStepFactory) })]
	public class SqlStepFactory : IStepFactory
	{
		// IStepFactory callers are forwarded to the typed overload below.
		IStepState IStepFactory.CreateStep(Guid newStepId, string name, IStep previousStep) => CreateStep(newStepId, name, previousStep);

		public SqlStepState CreateStep(Guid newStepId, string name, IStep previousStep)
		{
			var newStep = new SqlStepState(newStepId, name, previousStep.GetSchema());

			// Each input column's data info is taken from the previous step under the same column
			// id.
			newStep.InputSchema.Columns.ForEach(c => newStep.DataInfo[c.Id] = previousStep.DataInfo[c.Id]);

			return newStep;
		}
	}
}
