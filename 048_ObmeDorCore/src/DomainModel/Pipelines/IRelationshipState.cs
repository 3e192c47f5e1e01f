/*
 * Relationship cardinality values, localized through RelationshipText and exported as a TypeScript
 * enum, plus the stored base state of a relationship: id, primary-key reference, detection origin
 * and score, and name.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Localization;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	[LocalizableEnum(typeof(RelationshipText))]
	[TypeScriptEnum("Pelvazo")]
	public enum RelationshipCardinality
	{
		/// <summary>
		/// These members have no explicit values, so they are numbered from 0 in declaration order;
		/// reordering them changes those numbers.
		/// </summary>
		OneToMany,
		ManyToOne,
		OneToOne,
		ManyToMany
	}
	
	public interface IRelationshipState
	{
		RelationshipId Id { get; }

		IPipelineReferenceState PrimaryKeyReferenceState { get; set; }

		RelationshipOrigin DetectionOrigin { get; set; }

		double DetectionScore { get; set; }

		LocalizableString Name { get; set; }

		LocalizableString Description { get; }
	}
}
