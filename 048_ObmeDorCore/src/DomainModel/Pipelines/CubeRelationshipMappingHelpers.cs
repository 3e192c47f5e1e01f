/*
 * Treats two mappings as equivalent when their foreign key column ids and primary key names are
 * equal, and returns false if either is null.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public static class CubeRelationshipMappingHelpers
{
	public static bool MappingIsEquivalent(this ICubeRelationshipMapping left, ICubeRelationshipMapping right)
	{
		if (left == null || right == null)
		{
			return false;
		}

		return left.ForeignKey.ColumnId == right.ForeignKey.ColumnId && left.PrimaryKey.Name == right.PrimaryKey.Name;
	}
}
