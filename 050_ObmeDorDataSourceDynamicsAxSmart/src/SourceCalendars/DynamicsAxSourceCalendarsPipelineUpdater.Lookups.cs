// The rest of the partial class (in no file): the lookup of a calendar column through the date relationship.
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;

public partial class DynamicsAxSourceCalendarsPipelineUpdater
{
    /// <summary>
    /// Looks the calendar column up through the relationship, named "primary key - column".
    /// </summary>
    private ILookupSettings CreateLookupSettings(IColumn lookupColumn, IRelationshipState relationship, IPipeline calendarPipeline) =>
        new LookupSettingsFactory().Create(
            relationship,
            lookupColumn,
            GetDefaultLookupDisplayName(relationship, (string)lookupColumn.Name.Display, calendarPipeline));
}
