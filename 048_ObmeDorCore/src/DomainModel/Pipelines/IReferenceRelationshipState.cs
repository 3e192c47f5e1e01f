/*
 * Stored form of a reference relationship. Here the intermediate and referenced dimensions are
 * optional, settable relationship reference states rather than resolved relationships.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IReferenceRelationshipState
	{
		RelationshipId Id { get; }

		GarmeFen.Core.Localization.LocalizableString Name { get; set; }

		GarmeFen.Core.Localization.LocalizableString Description { get; }



		Maybe<IRelationshipReferenceState> IntermediateDimension { get; set; }

		Maybe<IRelationshipReferenceState> ReferencedDimension { get; set; }


	}
}
