using System.Collections.Generic;

namespace Pelvazo.DataSource.DynamicsAx.Api.Dto;

/// <summary>
/// A fiscal calendar and the hierarchy levels it is shown with by default, top level first.
/// </summary>
public record DynamicsAxCalendar(string Name, string Description, IEnumerable<DynamicsAxCalendarLevel> DefaultHierarchyLevels);

/// <summary>
/// One level: the column holding its key, the column holding its name, and how it reports.
/// </summary>
public record DynamicsAxCalendarLevel(string SourceColumnName, string NameColumnName, ReportingType ReportingType);
