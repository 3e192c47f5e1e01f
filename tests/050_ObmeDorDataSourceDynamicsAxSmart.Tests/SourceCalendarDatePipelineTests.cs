/*
 * Checks that deploying a solution over the AX source calendars table links every date pipeline of
 * the model to the calendars. The on-deployment updater is built around the calendars pipeline
 * updater and a judge that accepts the calendars table pipeline, so deployment reaches the
 * calendars updater. The calendars table's loader, one date pipeline with a single step, and the
 * calendar list for data source "AX" are set up first. Callbacks capture the added lookups, the
 * hierarchy name and the mappings written into one shared relationship state. The assertions read
 * these back: column selection, the date mapping, lookup names and order, hierarchy levels, and
 * each level attribute's reporting settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsAx.Smart.Modules;
using ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using Xunit;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Tests;

public class SourceCalendarDatePipelineTests
{
    [Fact]
    public async Task On_deployment_the_source_calendars_table_gives_each_date_pipeline_a_hierarchy_of_looked_up_calendar_levels()
    {
        // The calendars table pipeline of data source "AX": its date column and the fiscal calendar's level columns.
        var dataSource = Mock.Of<IConfiguredDataSource>(d => d.Name == "AX");
        var date = Column("Date");
        var year = Column("YEARNAME");
        var period = Column("PERIOD");
        var periodName = Column("PERIODNAME");
        var sourceColumns = new[] { date, year, period, periodName };
        var loader = new Mock<IFromDataSourceTableLoader>();
        loader.Setup(l => l.DataSource.Resolve()).Returns(dataSource);
        loader.Setup(l => l.SourceSchema.Columns).Returns(sourceColumns);
        // Each source column is found both by its database name and by its id in the staging
        // schema. Calendar levels name their columns, such as YEARNAME and PERIODNAME, so the
        // updater can reach the matching columns either way.
        foreach (var c in sourceColumns)
        {
            loader.Setup(l => l.SourceSchema.GetColumnByName(c.Name.Database)).Returns(c);
            loader.Setup(l => l.StagingSchema[c.Id]).Returns(c);
        }
        var calendarTable = new Mock<IPipeline<IFromDataSourceTableLoader>>();
        calendarTable.Setup(p => p.Loader).Returns(loader.Object);
        // Both the typed Loader and the IPipeline Loader are set up, so the table answers with the
        // same loader whichever interface reads it.
        calendarTable.As<IPipeline>().Setup(p => p.Loader).Returns(loader.Object);

        // A date pipeline of the model with its date column and one step.
        var dateColumn = Column("Date", new CaptionedDateColumn().ColumnId);
        // The step's schema holds only the date column; lookups are captured only when they are
        // added to this step's id.
        var step = Mock.Of<IStep>(s => s.Id == Guid.NewGuid() && s.GetSchema().Columns == new[] { dateColumn });
        var analytics = new Mock<IPipelineAnalytics>();
        // Attribute analytics are kept per column id, so every indexer call for one id returns the
        // same object. SetupAllProperties makes values the updater assigns stick, and the final
        // assertions read Enabled, ReportingType and NameColumn back from this dictionary.
        var attributes = new Dictionary<ColumnId, IAttributeAnalytics>();
        IAttributeAnalytics Attribute(ColumnId id) =>
            attributes.TryGetValue(id, out var a) ? a : attributes[id] = new Mock<IAttributeAnalytics>().SetupAllProperties().Object;
        // Each indexer call builds a new column analytics object, but they all share the attribute
        // analytics for the id, so settings made through any of them land in one place.
        analytics.Setup(a => a[It.IsAny<ColumnId>()]).Returns((ColumnId id) => new Mock<IColumnAnalytics>().SetupProperty(c => c.AttributeAnalytics, Attribute(id)).Object);
        var hierarchy = new Mock<IHierarchyAnalytics>();
        hierarchy.Setup(h => h.Description).Returns(new LocalizableString());
        // Set when the updater adds a hierarchy; the value is checked against "AX Source Calendar
        // - Fiscal".
        string hierarchyName = null;
        var addHierarchy = new Mock<IAddHierarchyUpdater>();
        // Adding a hierarchy records its name and makes the hierarchy object report the new id, so
        // the hierarchy later read from DimensionHierarchies is the one just added.
        addHierarchy.Setup(u => u.Add(analytics.Object, It.IsAny<HierarchyId>(), It.IsAny<string>()))
            .Callback((IPipelineAnalytics _, HierarchyId id, string name) => { hierarchy.Setup(h => h.Id).Returns(id); hierarchyName = name; });
        // The lambda is evaluated on every read, so each read returns the current hierarchy object
        // with whatever id Add gave it.
        analytics.Setup(a => a.DimensionHierarchies).Returns(() => new[] { hierarchy.Object });
        var datePipeline = Mock.Of<IPipeline<IFromDateSettingsLoader>>(p => p.Schema[dateColumn.Id] == dateColumn
            && p.Steps == new[] { step } && p.Analytics == analytics.Object);

        var model = Mock.Of<IReadOnlyModel>();
        // One relationship state flows through the factory, the importer and the hydrater, so the
        // mappings the updater adds to it can be read back directly.
        var relationship = new CubeRelationshipState(RelationshipId.CreateNew(), Mock.Of<IPipelineReferenceState>());
        var importer = new Mock<IRelationshipImporter>();
        importer.Setup(i => i.Import(datePipeline, relationship)).Returns(relationship);
        var lookups = new List<ILookupSettings>();
        var addLookup = new Mock<IAddLookupUpdater>();
        // Lookups are captured in the order they are added; the assertions depend on that order:
        // YEARNAME, PERIOD, then PERIODNAME.
        addLookup.Setup(a => a.AddLookups(datePipeline, step.Id, It.IsAny<IEnumerable<ILookupSettings>>()))
            .Callback((IPipeline _, Guid _, IEnumerable<ILookupSettings> added) => lookups.AddRange(added));
        // One fiscal calendar with two levels. YEARNAME has no name column and uses Years; PERIOD
        // is named by PERIODNAME and uses Regular. That gives three lookups: one per level and one
        // for PERIOD's name column.
        var calendars = Mock.Of<IDynamicsAxCalendars>(c => c.GetCalendars(dataSource, It.IsAny<CancellationToken>()) == Task.FromResult<IReadOnlyList<DynamicsAxCalendar>>(new[]
        {
            new DynamicsAxCalendar("Fiscal", "Fiscal calendar", new[]
            {
                new DynamicsAxCalendarLevel("YEARNAME", null, ReportingType.Years),
                new DynamicsAxCalendarLevel("PERIOD", "PERIODNAME", ReportingType.Regular),
            }),
        }));
        // "Calendars" becomes the prefix of each lookup name, for example "Calendars - YEARNAME".
        // The updater reaches this name by hydrating the relationship and resolving its primary
        // key reference.
        var calendarsPipelineName = Mock.Of<IPipeline>(p => p.Name.Display == new LocalizableString("Calendars"));
        var hydrater = Mock.Of<IRelationshipHydrater>(h => h.Hydrate(relationship, It.IsAny<IIsParentPipelineJudge>(), It.IsAny<IPipelineReferenceFactory>())
            == Mock.Of<IRelationship>(r => r.PrimaryKeyReference.Resolve() == calendarsPipelineName));
        var selection = new Mock<IChangeColumnSelectionUpdater>();

        // The factory returns the shared relationship only for the calendars table pipeline, and
        // the provider returns just the one date pipeline, so every effect asserted below comes
        // from that pipeline.
        var calendarsUpdater = new DynamicsAxSourceCalendarsPipelineUpdater(model,
            Mock.Of<IRelationshipFactory>(f => f.CreateCubeRelationship(It.IsAny<RelationshipId>(), calendarTable.Object) == relationship),
            importer.Object, addLookup.Object, addHierarchy.Object, calendars, selection.Object,
            Mock.Of<IDatePipelinesProvider>(p => p.GetDatePipelines(model) == new[] { datePipeline }),
            hydrater, new UniqueNameGenerator(), Mock.Of<IPipelineReferenceFactory>());
        // The judge returns true only for the calendars table pipeline, the calendars table id and
        // the loader's data source, which lets the deployment updater pass the pipeline to the
        // calendars updater.
        var judge = Mock.Of<IPipelineCreatedFromTableJudge>(j => j.IsCreatedFrom(calendarTable.Object, DynamicsAxSourceCalendarsTable.TableId, loader.Object.DataSource));
        await new DynamicsAxDataSourceOnSolutionDeploymentUpdater(Mock.Of<IDynamicsAxCompanySourceFilterUpdater>(), Mock.Of<IDynamicsAxMissingCompanyColumnUpdater>(),
                calendarsUpdater, Mock.Of<IDynamicsAxVirtualCompaniesRefresher>(), judge)
            .UpdateForSolutionDeployment(calendarTable.Object, dataSource, CancellationToken.None);

        // Every calendar column is selected; the date pipeline relates its date to the calendar's date.
        selection.Verify(s => s.UpdateColumnSelection(It.Is<IEnumerable<ColumnId>>(ids => ids.SequenceEqual(sourceColumns.Select(c => c.Id))), calendarTable.Object));
        // Exactly one mapping: the date pipeline's captioned date column as foreign key and the
        // calendars table's Date column as primary key.
        Assert.Equal((dateColumn.Id, date.Id), relationship.Mappings.Select(m => (m.ForeignKey.ColumnId, m.PrimaryKey.ColumnId)).Single());

        // Each level and its name column are looked up; the levels (then the date) form the hierarchy.
        Assert.Equal(new[] { ("Calendars - YEARNAME", year.Id), ("Calendars - PERIOD", period.Id), ("Calendars - PERIODNAME", periodName.Id) },
            lookups.Select(l => ((string)l.Name.Display, l.LookupColumn.ColumnId)));
        // The name is the data source name "AX", then "Source Calendar - ", then the calendar name
        // "Fiscal".
        Assert.Equal("AX Source Calendar - Fiscal", hierarchyName);
        Assert.Equal("Fiscal calendar", hierarchy.Object.Description.DefaultCultureValue);
        // Levels run from the YEARNAME lookup output to the PERIOD lookup output and end with the
        // date column. PERIODNAME's lookup is not a level; it only names PERIOD's members.
        hierarchy.Verify(h => h.SetLevels(It.Is<IEnumerable<HierarchyLevel>>(levels =>
            levels.Select(l => l.AttributeId).SequenceEqual(new[] { lookups[0].OutputColumnId, lookups[1].OutputColumnId, dateColumn.Id }))));
        // The year level's attribute is enabled and takes Years from its calendar level.
        Assert.Equal((true, ReportingType.Years), (attributes[lookups[0].OutputColumnId].Enabled, attributes[lookups[0].OutputColumnId].ReportingType));
        // The period attribute takes Regular and names its members through the PERIODNAME lookup's
        // output column.
        Assert.Equal((ReportingType.Regular, lookups[2].OutputColumnId), (attributes[lookups[1].OutputColumnId].ReportingType, attributes[lookups[1].OutputColumnId].NameColumn.ColumnId));
    }

    /// <summary>
    /// A new Guid is appended to the name, so two columns with the same name still get distinct
    /// ids.
    /// </summary>
    private static IColumn Column(string name) => Column(name, new ColumnId(name + Guid.NewGuid()));

    /// <summary>
    /// Database and display name are both the given name; Mock.Of builds the nested Name object
    /// from these property expressions.
    /// </summary>
    private static IColumn Column(string name, ColumnId id) =>
        Mock.Of<IColumn>(c => c.Id == id && c.Name.Database == new DatabaseName(name) && c.Name.Display == new DisplayName(name));
}
