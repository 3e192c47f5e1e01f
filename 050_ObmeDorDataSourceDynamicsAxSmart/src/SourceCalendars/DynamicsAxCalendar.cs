/*
 * Immutable domain form of a Dynamics AX calendar and its default hierarchy levels, built by the
 * calendar converter from the transfer objects; the constructors only store each value and the
 * getters read it back.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics;

namespace ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;

public class DynamicsAxCalendar
{
    public DynamicsAxCalendar(string name, string description, IEnumerable<DynamicsAxCalendarLevel> defaultHierarchyLevels)
    {
        Name = name;
        Description = description;
        DefaultHierarchyLevels = defaultHierarchyLevels;
    }

    public string Name { get; }

    public string Description { get; }

    /// <summary>
    /// Kept as the sequence passed in; the converter hands in a List, so enumerating it again
    /// repeats no work.
    /// </summary>
    public IEnumerable<DynamicsAxCalendarLevel> DefaultHierarchyLevels { get; }
}

public class DynamicsAxCalendarLevel
{
    public DynamicsAxCalendarLevel(string sourceColumnName, string nameColumnName, ReportingType reportingType)
    {
        SourceColumnName = sourceColumnName;
        NameColumnName = nameColumnName;
        ReportingType = reportingType;
    }

    public string SourceColumnName { get; }

    public string NameColumnName { get; }

    public ReportingType ReportingType { get; }
}
