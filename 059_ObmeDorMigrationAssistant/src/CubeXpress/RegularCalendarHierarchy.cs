/*
 * Concrete conventional hierarchy adding no members; its type alone marks it regular.
 */
namespace ObmeDor.MigrationAssistant.CubeXpress
{
	public class RegularCalendarHierarchy : ConventionalCalendarHierarchy
	{
	}
}
