/*
 * A reference relationship that reaches a referenced dimension through an intermediate dimension.
 * It comes with a hydrater that builds it from its stored state, a relationship provider, a
 * parent-pipeline judge and a pipeline reference factory.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IReferenceRelationship
	{
		RelationshipId Id { get; }

		GarmeFen.Core.Localization.LocalizableString Name { get; set; }

		GarmeFen.Core.Localization.LocalizableString Description { get; }



		/// <summary>
		/// Both dimensions and their last known names are Maybe values, so each one may be absent
		/// on its own.
		/// </summary>
		Maybe<IRelationship> IntermediateDimension { get; }

		Maybe<string> LastKnownIntermediateDimensionName { get; }

		Maybe<IRelationship> ReferencedDimension { get; }

		Maybe<string> LastKnownReferencedDimensionName { get; }
		
		bool IsDefaultRelationship { get; }

		/// <summary>
		/// Both setters take a Maybe relationship id, so passing an empty value is part of the
		/// contract.
		/// </summary>
		void SetIntermediateDimension(Maybe<RelationshipId> relationshipId);

		void SetReferencedDimension(Maybe<RelationshipId> relationshipId);
	}

	public interface IReferenceRelationshipHydrater
	{
		IReferenceRelationship Hydrate(
			IReferenceRelationshipState referenceRelationshipState,
			IRelationshipProviderReference relationshipProviderReference,
			IIsParentPipelineJudge isParentPipelineJudge,
			IPipelineReferenceFactory pipelineReferenceFactory);
	}
}
