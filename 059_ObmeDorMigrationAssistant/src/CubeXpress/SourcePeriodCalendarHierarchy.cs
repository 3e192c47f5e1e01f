/*
 * Concrete calendar hierarchy holding only a name; its type alone marks source periods.
 */
namespace ObmeDor.MigrationAssistant.CubeXpress
{
	public class SourcePeriodCalendarHierarchy : CalendarHierarchy
	{
	}
}
