/*
 * Contract deriving a name for a duplicate from the original name and an integer index.
 */
namespace GarmeFen.Core.Resources
{
	public interface INameConflictFormatter
	{
		string GetNameForDuplicate(string originalName, int index);
	}
}
