/*
 * Immutable record of date dimension settings: time zone id, first and last calendar days, member
 * format and calendar hierarchies.
 */
using System.Collections.Generic;
using ObmeDor.MigrationAssistant.CubeXpress;

namespace ObmeDor.MigrationAssistant.CubeSettings;

public record DateDimensionSettingsInformation(
    string TimeZoneId,
    System.DateTime FirstCalendarDay,
    System.DateTime LastCalendarDay,
    string DateMemberFormat,
    IReadOnlyList<CalendarHierarchy> CalendarHierarchies
    );
