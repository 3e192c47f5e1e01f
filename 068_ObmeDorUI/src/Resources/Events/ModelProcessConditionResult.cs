/*
 * Result of one scheduled-process evaluation: the configurations to run, exposed as Settings, and
 * the artifact with the last-processed times. The condition counts as met once at least one
 * configuration has been added.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.Events;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources.Events
{
	internal class ModelProcessConditionResult : IConditionResult
	{
		private readonly List<ProcessConfiguration> _configurations;


		public ModelProcessConditionResult(ActionArtifact artifact)
		{
			_configurations = new List<ProcessConfiguration>();
			NewArtifact = artifact;
		}


		internal IReadOnlyList<ProcessConfiguration> Settings => _configurations;

		internal void AddConfiguration(ProcessConfiguration configuration) => _configurations.Add(configuration);

		public bool IsConditionMet => _configurations.Any();

		public ActionArtifact NewArtifact { get; }
	}
}
