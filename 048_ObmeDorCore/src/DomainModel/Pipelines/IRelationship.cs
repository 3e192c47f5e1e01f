/*
 * A relationship as used by this code and by TypeScript: its identity and naming, the primary-key
 * pipeline, local and remote column lists, a validity check against a schema, and its detection
 * origin and score.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	[UsedInTypeScript]
	public interface IRelationship
	{
		RelationshipId Id { get; }

		bool IsDefaultRelationship { get; }

		LocalizableString Name { get; set; }

		LocalizableString Description { get; }
		
		/// <summary>
		/// Marked CanBeNull, so callers must handle a relationship that has no primary-key pipeline
		/// reference.
		/// </summary>
		[CanBeNull]
		IPipelineReference PrimaryKeyReference { get; }

		bool IsDefaultName { get; }

		System.Collections.Generic.IReadOnlyList<ILocalColumnReference> LocalColumns();

		System.Collections.Generic.IReadOnlyList<IRemoteColumnReference> RemoteColumns();

		bool IsRelationshipValidForSchema(IPipelineTableSchema schema);

		RelationshipOrigin DetectionOrigin { get; }

		double DetectionScore { get; }
	}
}
