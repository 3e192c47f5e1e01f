
/*
 * Decides whether a foreign-key and primary-key column pair should be checked for a data
 * relationship.
 */
namespace ObmeDor.Core.Relational.Profiling
{
	internal interface IShouldDetectDataRelationshipBetweenColumnsJudge
	{
		bool ShouldDetectDataRelationship(IColumn fkColumn, IColumn pkColumn);
	}
}
