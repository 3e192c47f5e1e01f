using System;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
    /// <summary>
    /// The periods a CubeXpress calendar hierarchy shows, from year down to date (as the modeller's calendar
    /// hierarchies do); the cube settings XML names them.
    /// </summary>
    [Flags]
    public enum TimePeriodFlag
    {
        None = 0,
        Year = 1,
        Semester = 2,
        Quarter = 4,
        Month = 8,
        Week = 16,
        Date = 32,
        // Read by the modeller's CubeXpress calendar converter: a day is the date level.
        Day = Date,
    }
}
