/*
 * Decides which of a model's scheduled process configurations are due, and carries each
 * configuration's last-processed time from one evaluation to the next in the action artifact.
 * Evaluate reads the earlier times from args and asks each scheduled configuration's schedule
 * whether it should fire since its last trigger. It stamps the current instant on those that do.
 * On a first run for an auto-deployable solution whose data sources still have their initial
 * settings, it fires nothing and returns empty times.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using NodaTime;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources.Events
{
	[SingleInstance(As = new[] { typeof(IConditionEvaluator<ModelProcessCondition>) })]
	internal class ModelProcessConditionEvaluator : IConditionEvaluator<ModelProcessCondition>
	{
		public ModelProcessConditionEvaluator(
			IClock systemClock,
			IInsecureResourceService insecureResourceService,
			IAutoDeployableSolutionProvider autoDeployableSolutionProvider,
			ILogger logger)
		{
			_systemClock = systemClock;
			_insecureResourceService = insecureResourceService;
			_autoDeployableSolutionProvider = autoDeployableSolutionProvider;
			_logger = logger;
		}

		public IConditionResult Evaluate(ModelProcessCondition condition, ActionArtifact args)
		{
			// A null args, or an artifact of another type, starts from empty times, so every
			// configuration is treated as never processed.
			ConfigurationLastProcessedTimes oldArtifact = args?.EvaluationResult.Value as ConfigurationLastProcessedTimes ?? new ConfigurationLastProcessedTimes();

			ConfigurationLastProcessedTimes newArtifact = new ConfigurationLastProcessedTimes();

			Instant currentInstant = _systemClock.GetCurrentInstant();

			List<ProcessConfiguration> configurationsToFire = new List<ProcessConfiguration>();

			foreach (ProcessConfiguration configuration in condition.Configurations)
			{
				// Null when no time was recorded for this configuration id.
				ConfigurationLastProcessedTime configurationLastProcessedTime = oldArtifact.ProcessedTimes.FirstOrDefault(p => p.ConfigurationId == configuration.Id);

				// A non-scheduled configuration skips this block but keeps any earlier time it
				// had.
				if (configuration.UseSchedule)
				{
					Instant lastTriggeredInstant = GetLastTriggeredInstant(
						condition,
						configurationLastProcessedTime,
						configuration);

					if (ShouldFireConfigurationWithTimeZone(configuration, lastTriggeredInstant, currentInstant))
					{
						// The entry is replaced so the next evaluation measures from this instant.
						configurationLastProcessedTime = new ConfigurationLastProcessedTime
						{
							ConfigurationId = configuration.Id,
							LastProcessed = currentInstant,
						};
						configurationsToFire.Add(configuration);

					}
				}
				// A configuration with no recorded time that did not fire now is left out of the
				// new artifact. Times for configurations no longer in the condition are dropped as
				// well.
				if (configurationLastProcessedTime != null)
				{
					newArtifact.ProcessedTimes.Add(configurationLastProcessedTime);
				}
			}

			// Example: the old times are empty, one configuration is due, the solution is
			// auto-deployable, and both data sources have InitialSettingsChanged false. Nothing
			// fires, and the empty times returned mean the same check runs again next time.
			if (configurationsToFire.Any() &&
				oldArtifact.ProcessedTimes.None() &&
				IsAutoDeployableSolution(condition.ModelResource) &&
				NoDataSourceSettingChanged(condition.ModelResource))
			{
				_logger.Debug("Model {ModelName} has no configured data sources, skip scheduled process configuration check", condition.ModelResource.Name);
				return EvaluationResult(new ConfigurationLastProcessedTimes(), new List<ProcessConfiguration>());
			}

			return EvaluationResult(newArtifact, configurationsToFire);
		}

		private bool IsAutoDeployableSolution(ModelResource modelResource)
		{
			// A model without solution metadata yields no id and counts as not auto-deployable.
			return SolutionId(modelResource)
				.Select(solutionId => _autoDeployableSolutionProvider.IsAutoDeployableSolution(solutionId))
				.Or(false);
		}

		private bool NoDataSourceSettingChanged(ModelResource modelResource)
		{
			var dataSource = DataSources(modelResource);

			// With no data sources this returns false, so the skip in Evaluate needs at least one
			// data source and all of them unchanged.
			if (dataSource.Any())
			{
				return dataSource.None(ds => ds.InitialSettingsChanged);
			}

			return false;
		}

		private IReadOnlyList<IDataSourceState> DataSources(Resource resource) =>
			_insecureResourceService.SearchDescendantResourcesOfType<DataSourceResource>(resource.Id)
				.Select(ds => ds.Data)
				.ToList();
		
		private static Maybe<string> SolutionId(ModelResource model)
		{
			var modelProperties = model.Properties.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>();
			return modelProperties.SolutionMetadata.Select(m => m.Id);
		}

		private static Instant GetLastTriggeredInstant(ModelProcessCondition condition, ConfigurationLastProcessedTime configurationLastProcessedTime, ProcessConfiguration configuration)
		{
			// Nullable Max skips nulls. Example: last processed at 10:00 and configuration
			// modified at 12:00 gives 12:00. Only when both are null does the condition's
			// LastModified apply.
			var instant = new[]
			{
				configurationLastProcessedTime?.LastProcessed,
				configuration.LastModified,
			}.Max();

			return instant ?? condition.LastModified;
		}

		private static bool ShouldFireConfigurationWithTimeZone(ProcessConfiguration configuration, Instant lastTriggeredTime, Instant currentTime)
		{
			return configuration.Schedule.ShouldFire(lastTriggeredTime, currentTime);
		}

		private static IConditionResult EvaluationResult(ConfigurationLastProcessedTimes lastProcessedTimes, IEnumerable<ProcessConfiguration> configurationsToFire)
		{
			// The times are wrapped in the artifact that Evaluate reads back from args on a later
			// call.
			ModelProcessConditionResult newConditionResult = new ModelProcessConditionResult(new ActionArtifact(lastProcessedTimes));
			// The result's IsConditionMet is true only if at least one configuration is added
			// here.
			configurationsToFire.ForEach(newConditionResult.AddConfiguration);
			return newConditionResult;
		}

        private readonly IClock _systemClock;

		private readonly IInsecureResourceService _insecureResourceService;

		private readonly IAutoDeployableSolutionProvider _autoDeployableSolutionProvider;

		private readonly ILogger _logger;
	}
}
