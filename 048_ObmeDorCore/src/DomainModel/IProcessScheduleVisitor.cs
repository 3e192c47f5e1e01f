/*
 * Visitor over process schedules that returns T for daily or interval schedules.
 */
namespace ObmeDor.Core.DomainModel
{
    public interface IProcessScheduleVisitor<T>
    {
        T Visit(DailySchedule dailySchedule);
        T Visit(IntervalSchedule intervalSchedule);
    }
}
