/*
 * Visitor over fiscal and regular calendar hierarchies; out T makes it covariant in its result.
 */
namespace ObmeDor.Core.Date
{
    public interface ICalendarHierarchyVisitor<out T>
    {
        T Visit(FiscalCalendarHierarchy hierarchy);
        T Visit(RegularCalendarHierarchy hierarchy);
    }
}
