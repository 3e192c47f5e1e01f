/*
 * Compares two cube relationship states by their mappings and primary key reference ids, treating
 * a null state as never equivalent.
 */
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines;

public static class CubeRelationshipHelpers
{
	public static bool AreEquivalent(this ICubeRelationshipState left, ICubeRelationshipState right)
	{
		if (left == null || right == null)
		{
			return false;
		}

		if (!MappingsAreEquivalent(left.Mappings, right.Mappings))
		{
			return false;
		}

		// Two missing primary key references count as a match, but a missing one never matches a
		// present one.
		if (left.PrimaryKeyReferenceState == null || right.PrimaryKeyReferenceState == null)
		{
			return left.PrimaryKeyReferenceState == null && right.PrimaryKeyReferenceState == null;
		}

		return left.PrimaryKeyReferenceState.Id.Equals(right.PrimaryKeyReferenceState.Id);
	}

	private static bool MappingsAreEquivalent(IReadOnlyCollection<ICubeRelationshipMapping> left,
		IReadOnlyCollection<ICubeRelationshipMapping> right)
	{
		// The count check is needed because the All check alone only proves that each left mapping
		// has some equivalent on the right.
		return left.Count == right.Count && left.All(mapping =>
			right.Contains(mapping, (m1, m2) => m1.MappingIsEquivalent(m2))
		);
	}
}
