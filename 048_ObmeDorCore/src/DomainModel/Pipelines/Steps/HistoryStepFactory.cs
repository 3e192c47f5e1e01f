/*
 * Creates a history step state over the previous step's schema, with per-column history settings
 * and default SCD settings.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(IHistoryStepFactory) })]
	public class HistoryStepFactory : IHistoryStepFactory
	{
		public HistoryStepState Create(Guid newStepId, string name, IStep previousStep)
		{
			var previousSchema = previousStep.GetSchema();

			// Every incoming column starts tracked as Latest, so three input columns give three
			// Latest column settings.
			var historySettings = new HistorySettings(previousSchema.Columns.Select(c => new HistoryColumnSettings(c.Id, ColumnTrackingType.Latest)));

			return new HistoryStepState(newStepId, name, previousSchema, historySettings, HistoryScdSettingsState.CreateDefault());
		}
	}
}
