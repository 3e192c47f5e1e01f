/*
 * Decides whether a column of one data type may be mapped to a column of another in a cube
 * relationship.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
	internal static class CompatibleDataTypesForCubeRelationship
	{
		public static bool IsCompatible(DataType dataType, DataType value)
		{
			// Only the first argument's type picks the branch. Date and date-time accept each
			// other. A picklist accepts a picklist of the same pipeline id, or a string or integer
			// column as its kind selects.
			return dataType.Match(
				integer => value is IntegerDataType,
				str => value is StringDataType,
				dateTime => value is DateTimeDataType || value is DateDataType,
				numeric => value is NumericDataType,
				binary => value is BinaryDataType,
				boolean => value is BooleanDataType,
				date => value is DateTimeDataType || value is DateDataType,
				picklistDataType =>
					value is PicklistDataType toPicklistDataType && picklistDataType.PicklistPipeline.Id == toPicklistDataType.PicklistPipeline.Id ||
					picklistDataType.MatchKind(() => value is StringDataType, () => value is IntegerDataType)
			);
		}
	}
}
