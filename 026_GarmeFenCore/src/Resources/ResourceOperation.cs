/*
 * Returned by SaveOrCreate and SystemSaveOrCreate to tell Save from Create.
 */
namespace GarmeFen.Core.Resources
{
	public enum ResourceOperation
	{
		Save,
		Create
	}
}
