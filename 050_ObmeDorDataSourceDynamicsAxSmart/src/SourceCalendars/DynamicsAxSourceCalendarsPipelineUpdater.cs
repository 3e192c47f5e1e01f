/*
 * Links calendar definitions read from the calendar pipeline's Dynamics AX data source into every
 * date pipeline that the model's date-pipeline provider returns. ConfigureSourceCalendars first
 * selects every source column of the calendar pipeline. It then does the rest for each date
 * pipeline that has a captioned date column and a first step, provided the calendar pipeline has a
 * "Date" column. It imports a cube relationship from the date column to the calendar's "Date"
 * column. For each calendar whose every level resolves to a column, it adds lookups, then name
 * columns, a hierarchy and attribute analytics. The later three steps index the date pipeline's
 * analytics by the lookups' output column ids, so they follow AddLookupsForCalendar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;

public partial class DynamicsAxSourceCalendarsPipelineUpdater : IDynamicsAxSourceCalendarsPipelineUpdater
{
    /// <summary>
    /// Collaborators assigned once in the constructor; the class holds no other state between
    /// calls.
    /// </summary>
    private IReadOnlyModel _model;
    private IRelationshipFactory _relationshipFactory;
    private IRelationshipImporter _relationshipImporter;
    private IAddLookupUpdater _addLookupUpdater;
    private IAddHierarchyUpdater _addHierarchyUpdater;
    private IDynamicsAxCalendars _sourceCalendarsProvider;
    private IChangeColumnSelectionUpdater _changeColumnSelectionUpdater;
    private IDatePipelinesProvider _datePipelinesProvider;
    private IRelationshipHydrater _relationshipHydrater;
    private IUniqueNameGenerator _uniqueNameGenerator;
    private IPipelineReferenceFactory _pipelineReferenceFactory;

    public DynamicsAxSourceCalendarsPipelineUpdater(
        IReadOnlyModel model,
        IRelationshipFactory relationshipFactory,
        IRelationshipImporter relationshipImporter,
        IAddLookupUpdater addLookupUpdater,
        IAddHierarchyUpdater addHierarchyUpdater,
        IDynamicsAxCalendars sourceCalendarsProvider,
        IChangeColumnSelectionUpdater changeColumnSelectionUpdater,
        IDatePipelinesProvider datePipelinesProvider,
        IRelationshipHydrater relationshipHydrater,
        IUniqueNameGenerator uniqueNameGenerator,
        IPipelineReferenceFactory pipelineReferenceFactory)
    {
        _model = model;
        _relationshipFactory = relationshipFactory;
        _relationshipImporter = relationshipImporter;
        _addLookupUpdater = addLookupUpdater;
        _addHierarchyUpdater = addHierarchyUpdater;
        _sourceCalendarsProvider = sourceCalendarsProvider;
        _changeColumnSelectionUpdater = changeColumnSelectionUpdater;
        _datePipelinesProvider = datePipelinesProvider;
        _relationshipHydrater = relationshipHydrater;
        _uniqueNameGenerator = uniqueNameGenerator;
        _pipelineReferenceFactory = pipelineReferenceFactory;
    }

    /// <summary>
    /// Expects the calendar pipeline's loader to reference a data source that can be resolved,
    /// since it is resolved before any other work.
    /// </summary>
    public async Task ConfigureSourceCalendars(
        IPipeline<IFromDataSourceTableLoader> calendarPipeline,
        CancellationToken cancellationToken)
    {
        var dataSource = calendarPipeline.Loader.DataSource.Resolve();

        // Column selection is changed before the loop, so it is in place before any level column
        // is matched in the staging schema.
        SelectAllColumns(calendarPipeline);

        // Reassigned for each date pipeline from that pipeline's first step.
        IReadOnlyList<IColumn> destinationColumns;
        var datePipelines = _datePipelinesProvider.GetDatePipelines(_model);

        foreach (var datePipeline in datePipelines)
        {
            // The indexer result is checked for null below; a date pipeline without this column is
            // skipped.
            var datePipelineDateColumn =
                datePipeline.Schema[new CaptionedDateColumn().Column.Id];

            // Looked up by the database name "Date"; if the calendar pipeline lacks it, every date
            // pipeline is skipped.
            var calendarDateColumn = GetSourceCalendarsColumn("Date", calendarPipeline);

            if (datePipelineDateColumn is not null && calendarDateColumn is not null)
            {
                // Lookups and the hierarchy are attached at the first step, so a date pipeline
                // with no steps gets nothing.
                var destinationStep = datePipeline.Steps.FirstOrDefault();

                if (destinationStep is not null)
                {
                    var relationship = CreateCubeRelationship(
                        datePipelineDateColumn,
                        calendarDateColumn,
                        calendarPipeline);

                    // The imported relationship, not the one just created, is what the level
                    // lookups are built against.
                    var importedRelationship = _relationshipImporter.Import(datePipeline, relationship);

                    destinationColumns = destinationStep.GetSchema().Columns;

                    // Display and database names both count as taken, so a destination column
                    // shown as "Date" with database name "DATE_KEY" blocks both names.
                    IReadOnlyList<string> existingColumnNames = destinationColumns
                        .Select(c => c.Name.Display.Value)
                        .Concat(destinationColumns.Select(c => c.Name.Database.Value))
                        .ToList();

                    // Calendars are fetched again for each qualifying date pipeline.
                    var sourceCalendars = await _sourceCalendarsProvider.GetCalendars(
                        dataSource,
                        cancellationToken).ConfigureAwait(false);

                    foreach (var sourceCalendar in sourceCalendars)
                    {
                        // One entry per default level, in level order; that order becomes the
                        // hierarchy's level order.
                        var sourceCalendarLevelInfo = sourceCalendar.DefaultHierarchyLevels
                            .Select(l => GetSourceCalendarsLevelLookupInfo(l, importedRelationship, calendarPipeline))
                            .ToList();

                        // A calendar is skipped whole if any level's source column is missing,
                        // while a missing name column only leaves that level unnamed. A calendar
                        // with no levels passes this check and gets a hierarchy holding only the
                        // date level.
                        var shouldCreate = sourceCalendarLevelInfo.Any(
                            c => c.SourceColumnLookup is null) is false;

                        if (shouldCreate)
                        {
                            // For example, data source "AX" and calendar "Fiscal" give "AX Source
                            // Calendar - Fiscal".
                            var hierarchyName = $"{dataSource.Name} Source Calendar - {sourceCalendar.Name}";

                            AddLookupsForCalendar(
                                datePipeline,
                                sourceCalendarLevelInfo,
                                destinationStep,
                                existingColumnNames);

                            ConfigureNameColumns(datePipeline, sourceCalendarLevelInfo);

                            AddHierarchyForCalendar(
                                datePipeline,
                                datePipelineDateColumn,
                                sourceCalendarLevelInfo,
                                hierarchyName,
                                sourceCalendar.Description);

                            ConfigureAnalytics(datePipeline, sourceCalendarLevelInfo);
                        }
                    }
                }
            }
        }
    }

    private void SelectAllColumns(IPipeline<IFromDataSourceTableLoader> pipeline)
    {
        var columnIds = pipeline.Loader.SourceSchema.Columns.Select(c => c.Id).ToArray();

        _changeColumnSelectionUpdater.UpdateColumnSelection(columnIds, pipeline);
    }

    /// <summary>
    /// The source column is required; the name column is looked up only when the level names one. A
    /// null lookup on either side marks it absent.
    /// </summary>
    private SourceCalendarLevelLookupInfo GetSourceCalendarsLevelLookupInfo(
        DynamicsAxCalendarLevel calendarLevel,
        IRelationshipState relationship,
        IPipeline calendarPipeline)
    {
        var sourceColumn = GetSourceCalendarsColumn(
            calendarLevel.SourceColumnName,
            calendarPipeline);

        var nameColumn = calendarLevel.NameColumnName.IsNullOrEmpty() == false
            ? GetSourceCalendarsColumn(calendarLevel.NameColumnName, calendarPipeline)
            : null;

        return new()
        {
            SourceColumnLookup = sourceColumn is null
                ? null
                : CreateLookupSettings(sourceColumn, relationship, calendarPipeline),
            NameColumnLookup = nameColumn is null
                ? null
                : CreateLookupSettings(nameColumn, relationship, calendarPipeline),
            ReportingType = calendarLevel.ReportingType
        };
    }

    /// <summary>
    /// Matches by database name in the source schema, then returns the staging-schema column with
    /// the same id. Callers treat a null result as "column not present".
    /// </summary>
    private static IColumn GetSourceCalendarsColumn(string sourceColumnName, IPipeline calendarPipeline)
    {
        var sourceCalendarsColumn = calendarPipeline.Loader.SourceSchema.GetColumnByName(
            new DatabaseName(sourceColumnName));

        return sourceCalendarsColumn.Safe(c => calendarPipeline.Loader.StagingSchema[c.Id]);
    }

    /// <summary>
    /// Gets a new relationship id on each call. The mapping joins the date pipeline's date column
    /// (local) to the calendar's date column (remote).
    /// </summary>
    private ICubeRelationshipState CreateCubeRelationship(
        IColumn datePipelineDateColumn,
        IColumn calendarDateColumn,
        IPipeline calendarPipeline)
    {
        var createdRelationship = _relationshipFactory.CreateCubeRelationship(
            RelationshipId.CreateNew(),
            calendarPipeline);

        createdRelationship.AddMapping(new RelationshipMapping(
            new LocalColumnReference(datePipelineDateColumn),
            new RemoteColumnReference(calendarDateColumn)));

        return createdRelationship;
    }

    /// <summary>
    /// Needs SourceColumnLookup to be non-null for every level, which the shouldCreate check
    /// guarantees. It runs after AddLookupsForCalendar, which assigns unique names to these same
    /// settings objects when its sequence is enumerated, so the reference carries those names.
    /// </summary>
    private static void ConfigureNameColumns(
        IPipeline datePipeline,
        IEnumerable<SourceCalendarLevelLookupInfo> sourceCalendarLevels)
    {
        foreach (var levelInfo in sourceCalendarLevels)
        {
            if (levelInfo.NameColumnLookup is not null)
            {
                var localColumnName = new LocalColumnReference(
                    levelInfo.NameColumnLookup.OutputColumnId,
                    levelInfo.NameColumnLookup.Name.Display,
                    levelInfo.NameColumnLookup.Name.Database);

                datePipeline.Analytics[levelInfo.SourceColumnLookup.OutputColumnId]
                    .AttributeAnalytics.NameColumn = localColumnName;
            }
        }
    }

    /// <summary>
    /// Hydrates the relationship with the calendar pipeline judged as parent, then joins the
    /// primary key's default-culture display name with the column name, e.g. "Date" and "Fiscal
    /// Year" give "Date - Fiscal Year". With no primary key, an empty string is used in its place.
    /// </summary>
    private DisplayName GetDefaultLookupDisplayName(
        IRelationshipState relationship,
        string lookupColumnName,
        IPipeline calendarPipeline)
    {
        var hydratedRelationship = _relationshipHydrater.Hydrate(
            relationship,
            new IsParentPipelineJudge(calendarPipeline.Id), _pipelineReferenceFactory);

        var primaryKey = hydratedRelationship.ResolvePrimaryKey()?.Name.Display.DefaultCultureValue ?? string.Empty;

        return new DisplayName(new[] { primaryKey, lookupColumnName }.Join(" - "));
    }

    /// <summary>
    /// Source-column lookups come first, then name-column lookups, with absent ones dropped. Each
    /// name is made unique only against existingColumnNames, not against the other lookups added
    /// here.
    /// </summary>
    private void AddLookupsForCalendar(
        IPipeline datePipeline,
        IReadOnlyList<SourceCalendarLevelLookupInfo> levelLookupInfo,
        IStep destinationStep,
        IEnumerable<string> existingColumnNames)
    {
        var sourceColumnLookups = levelLookupInfo
            .Select(l => l.SourceColumnLookup);

        var nameColumnLookups = levelLookupInfo
            .Select(l => l.NameColumnLookup);

        var lookups = sourceColumnLookups.Concat(nameColumnLookups).NotNull().Select(l =>
        {
            var uniqueName = GenerateUniqueLookupColumnName(l, existingColumnNames);
            // Replaces the name with one built only from the unique display text, mutating the
            // shared settings object that later steps read.
            l.Name = new DatabaseObjectName(new DisplayName(uniqueName));

            return l;
        });

        _addLookupUpdater.AddLookups(
            datePipeline,
            destinationStep.Id,
            lookups);
    }

    /// <summary>
    /// The current display name is the base that the generator makes unique.
    /// </summary>
    private string GenerateUniqueLookupColumnName(
        ILookupSettings lookupSettings,
        IEnumerable<string> existingColumnNames)
    {
        var lookupColumnName = (string)lookupSettings.Name.Display;

        return _uniqueNameGenerator.MakeUniqueWithSpaces(lookupColumnName, existingColumnNames);
    }

    private void AddHierarchyForCalendar(
        IPipeline datePipeline,
        IColumn datePipelineDateColumn,
        IReadOnlyList<SourceCalendarLevelLookupInfo> levelLookupInfo,
        string hierarchyName,
        string hierarchyDescription)
    {
        // A fresh GUID in "D" format, so each calendar gets its own hierarchy even when names
        // repeat.
        var hierarchyId = new HierarchyId(Guid.NewGuid().ToString("D"));

        _addHierarchyUpdater.Add(datePipeline.Analytics, hierarchyId, hierarchyName);

        // Single throws unless exactly one hierarchy carries the new id.
        var hierarchy = datePipeline.Analytics.DimensionHierarchies
            .Single(h => h.Id == hierarchyId);

        // The calendar levels in order, with the date column appended as the last level, e.g.
        // Year, Quarter, Month becomes Year, Quarter, Month, Date.
        var levels = levelLookupInfo
            .Select(l => new HierarchyLevel(l.SourceColumnLookup.OutputColumnId))
            .Append(new HierarchyLevel(datePipelineDateColumn.Id));

        hierarchy.Description.SetDefaultCultureValue(hierarchyDescription);
        hierarchy.SetLevels(levels);
    }

    /// <summary>
    /// Reads each level's analytics by its source lookup's output column, so those lookups must
    /// already have been added.
    /// </summary>
    private static void ConfigureAnalytics(
        IPipeline datePipeline,
        IReadOnlyList<SourceCalendarLevelLookupInfo> levelLookupInfo)
    {
        levelLookupInfo.ForEach(l =>
        {
            ConfigureAnalytics(
                datePipeline.Analytics[l.SourceColumnLookup.OutputColumnId].AttributeAnalytics,
                l.ReportingType);
        });
    }

    /// <summary>
    /// Enables the attribute, shows it as a plain attribute and copies the level's reporting type.
    /// </summary>
    private static void ConfigureAnalytics(
        IAttributeAnalytics analytics,
        ReportingType reportingType)
    {
        analytics.Enabled = true;
        analytics.AttributeDisplayType = AttributeDisplayType.Attribute;
        analytics.ReportingType = reportingType;
    }

    /// <summary>
    /// Lookup settings for one calendar level; a null SourceColumnLookup marks the level as
    /// unresolved.
    /// </summary>
    private class SourceCalendarLevelLookupInfo
    {
        public ILookupSettings SourceColumnLookup { get; init; }
        public ILookupSettings NameColumnLookup { get; init; }
        public ReportingType ReportingType { get; init; }
    }
}
