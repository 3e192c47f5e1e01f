/*
 * Generates a name for a cube or flexible relationship, given the names already in use.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipNameGenerator
	{
		LocalizableString GenerateRelationshipName(ICubeRelationship relationship, IEnumerable<string> existingNames);

		LocalizableString GenerateRelationshipName(IFlexibleRelationship relationship, IEnumerable<string> existingNames);
	}
}
