using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.Patching
{
	/// <summary>
	/// Helper data structure for storing difference between a <see cref="IPipelineState"/> before and after upgrade.
	/// </summary>
	public class PipelineUpgradePatch
	{
		/// <summary>
		/// Each list starts empty and is filled in place; the getters have no setters.
		/// </summary>
		public List<StepUpgradePatch> Steps { get; } = new List<StepUpgradePatch>();
		public List<IRelationshipState> Relationships { get; } = new List<IRelationshipState>();
		public List<IHierarchyAnalytics> Hierarchies { get; } = new List<IHierarchyAnalytics>();

		/// <summary>
		/// True when any step, relationship or hierarchy change remains; steps with no lookups or
		/// calculations do not count.
		/// </summary>
		public bool HasChanges => HasStepChanges || Relationships.Any() || Hierarchies.Any();

		private bool HasStepChanges => Steps.Any (s => s.HasChanges);
	}
}
