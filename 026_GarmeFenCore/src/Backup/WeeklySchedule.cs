namespace GarmeFen.Core.Backup;

/// <summary>
/// A weekly time: a day of the week and a time of day ("HH:mm") in a time zone (a zone id; null means the
/// organisation's default zone). Written from its caller, the modeller's solution update checker, which
/// fills it from the upgrade service's tenant (day name, time, zone) or from the fallback day and time.
/// </summary>
public class WeeklySchedule
{
    public WeeklySchedule()
    {
    }

    public WeeklySchedule(string day, string time, string timeZone)
    {
        Day = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), day, ignoreCase: true);
        Time = time;
        TimeZone = timeZone;
    }

    public DayOfWeek Day { get; set; }

    public string Time { get; set; }

    public string TimeZone { get; set; }
}
