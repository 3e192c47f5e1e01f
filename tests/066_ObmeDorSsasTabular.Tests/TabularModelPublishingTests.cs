/*
 * Drives the tabular updaters directly with hand-built modeller tables, relationships and
 * calculation groups, then reads the resulting tabular Model back. Each test starts from an empty
 * Model or from one published earlier, so the checks cover both a first publish and a republish. A
 * relationship to a missing column fails the publish, and a relationship left on a removed column
 * is cleared. Columns the product made earlier but no longer describes are removed, while
 * hand-made columns and tables stay. User calculation groups leave system ones in place.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AnalysisServices;
using Microsoft.AnalysisServices.Tabular;
using ObmeDor.Ssas.Common;
using ObmeDor.Ssas.Tabular;
using ObmeDor.Ssas.Tabular.DomainModels;
using ObmeDor.Ssas.Tabular.TabularModelUpdaters;
using Pelvazo.Collections;
using Pelvazo.Security;
using Serilog.Core;
using Xunit;

public class TabularModelPublishingTests
{
    /// <summary>
    /// A fresh updater and annotator are built on each call, so tests share no state through them.
    /// </summary>
    private static TabularTableUpdater TableUpdater()
    {
        var annotator = new TabularAnnotator();
        return new TabularTableUpdater(new TabularColumnUpdater(annotator), new TabularMeasureUpdater(annotator),
            new TabularHierarchyUpdater(annotator), annotator);
    }

    /// <summary>
    /// The Month column names Month Number as its sort-by column, which the first test checks.
    /// extraColumns are appended after the two fixed columns, so they come last.
    /// </summary>
    private static ModellerQueryTable Sales(params IModellerColumn[] extraColumns) =>
        new("Sales", "p1", "Sales lines", false, "SELECT * FROM [dbo].[Sales]", TableDataCategory.Regular,
            new IModellerColumn[]
            {
                new ModellerDataColumn("Month", DataType.String, "", "c1", "Month", ColumnDataCategory.Regular, false,
                    "Month Number", AggregateFunction.None, false, true),
                new ModellerDataColumn("Month Number", DataType.Int64, "", "c2", "MonthNo", ColumnDataCategory.Regular, true,
                    Maybe.None<string>(), AggregateFunction.None, false, true),
            }.Concat(extraColumns).ToArray(),
            new[] { new ModellerMeasure("Amount", "SUM('Sales'[Amount])", "#,0", false, "m1", null) },
            new[] { new ModellerHierarchy("Calendar", "", "h1", new[] { new ModellerHierarchyLevel("Month", 0) }) },
            new Dictionary<string, GarmeFen.Core.Resources.DataSources.DeepLinkAnnotation>());

    [Fact]
    public void Publishing_builds_the_tabular_model_from_the_modeller_tables()
    {
        var model = new Model();
        var dataSource = new ProviderDataSource { Name = "Data Hub" };

        TableUpdater().CreateOrUpdateModelTables(new IModellerTable[] { Sales() }, model, dataSource, Logger.None);

        var table = model.Tables["Sales"];
        var source = (QueryPartitionSource)table.Partitions.Single().Source;
        Assert.Equal("SELECT * FROM [dbo].[Sales]", source.Query);
        Assert.Same(dataSource, source.DataSource);
        Assert.Same(table.Columns["Month Number"], table.Columns["Month"].SortByColumn);
        Assert.Equal("SUM('Sales'[Amount])", table.Measures["Amount"].Expression);
        Assert.Same(table.Columns["Month"], table.Hierarchies["Calendar"].Levels.Single().Column);
        Assert.Equal("Regular", table.DataCategory);
    }

    /// <summary>
    /// Takes the column ID so that Sales and Customer can each carry a CustomerKey column with its
    /// own ID, c3 and c4.
    /// </summary>
    private static ModellerDataColumn Key(string id) =>
        new("CustomerKey", DataType.Int64, "", id, "CustomerKey", ColumnDataCategory.Regular, true,
            Maybe.None<string>(), AggregateFunction.None, false, true);

    private static ModellerQueryTable Customer() =>
        new("Customer", "p2", "Customers", false, "SELECT * FROM [dbo].[Customer]", TableDataCategory.Regular,
            new IModellerColumn[] { Key("c4") }, new ModellerMeasure[0], new ModellerHierarchy[0],
            new Dictionary<string, GarmeFen.Core.Resources.DataSources.DeepLinkAnnotation>());

    /// <summary>
    /// Tables are created before relationships, because the relationship updater looks up its
    /// columns in the tables already in the model.
    /// </summary>
    private static Model PublishTwoTables(params ModellerRelationship[] relationships)
    {
        var model = new Model();
        TableUpdater().CreateOrUpdateModelTables(new IModellerTable[] { Sales(Key("c3")), Customer() }, model,
            new ProviderDataSource { Name = "Data Hub" }, Logger.None);
        new TabularRelationshipUpdater(new TabularAnnotator()).CreateOrUpdateModelRelationships(relationships, model, Logger.None);
        return model;
    }

    [Fact]
    public void A_relationship_between_two_pipelines_joins_their_tables_many_to_one()
    {
        // Joins Sales.CustomerKey to Customer.CustomerKey, many-to-one and active.
        var model = PublishTwoTables(new ModellerRelationship("Sales Customer", "r1", "Sales", "CustomerKey", "Customer",
            "CustomerKey", ObmeDor.Core.DomainModel.Pipelines.RelationshipCardinality.ManyToOne, true, false));

        var relationship = (SingleColumnRelationship)model.Relationships.Single();
        Assert.Same(model.Tables["Sales"].Columns["CustomerKey"], relationship.FromColumn);
        Assert.Same(model.Tables["Customer"].Columns["CustomerKey"], relationship.ToColumn);
        Assert.Equal((RelationshipEndCardinality.Many, RelationshipEndCardinality.One, true),
            (relationship.FromCardinality, relationship.ToCardinality, relationship.IsActive));
        // The relationship pass leaves the Sales table's measures as they were, with Amount only.
        Assert.Equal(new[] { "Amount" }, model.Tables["Sales"].Measures.Select(m => m.Name));
    }

    [Fact]
    public void A_relationship_to_a_missing_column_fails_the_publish()
    {
        // Customer has no RegionKey column, so the relationship cannot be built and the publish
        // throws. The cardinality passed here is null.
        Assert.Throws<ObmeDor.Core.Analytics.CubePublishingException>(() => PublishTwoTables(new ModellerRelationship("Sales Region",
            "r2", "Sales", "CustomerKey", "Customer", "RegionKey", null, true, false)));
    }

    [Fact]
    public void A_relationship_left_pointing_at_a_removed_column_is_cleared_from_the_model()
    {
        var model = PublishTwoTables();
        // This relationship is added straight to the model, outside the modeller relationships.
        model.Relationships.Add(new SingleColumnRelationship { Name = "Hand made",
            FromColumn = model.Tables["Sales"].Columns["CustomerKey"], ToColumn = model.Tables["Customer"].Columns["CustomerKey"] });
        // Removing the column leaves the relationship's ToColumn pointing at a column that is no
        // longer in the table.
        model.Tables["Customer"].Columns.Remove("CustomerKey");

        // No modeller relationships are passed, yet the updater still clears the relationship
        // whose column is gone.
        new TabularRelationshipUpdater(new TabularAnnotator()).CreateOrUpdateModelRelationships(new ModellerRelationship[0], model, Logger.None);

        Assert.Empty(model.Relationships);
    }

    [Fact]
    public void Republishing_removes_only_the_objects_the_product_created()
    {
        var model = new Model();
        var updater = TableUpdater();
        // The first publish adds an extra column named Old, and it is given a null data source.
        updater.CreateOrUpdateModelTables(new IModellerTable[] { Sales(new ModellerDataColumn("Old", DataType.String, "", "c3", "Old",
            ColumnDataCategory.Regular, false, Maybe.None<string>(), AggregateFunction.None, false, true)) }, model, null, Logger.None);
        // A calculated column and a whole table are added by hand, outside the updater.
        model.Tables["Sales"].Columns.Add(new CalculatedColumn { Name = "Hand made", Expression = "1" });
        model.Tables.Add(new Table { Name = "Budget" });

        updater.CreateOrUpdateModelTables(new IModellerTable[] { Sales() }, model, null, Logger.None);

        // Old is dropped because the republished table no longer lists it. The hand-made column is
        // kept after the modeller columns.
        Assert.Equal(new[] { "Month", "Month Number", "Hand made" }, model.Tables["Sales"].Columns.Select(c => c.Name));
        Assert.True(model.Tables.ContainsName("Budget"));
    }

    [Fact]
    public void User_calculation_groups_leave_the_system_ones_in_place()
    {
        var model = new Model();
        var updater = TableUpdater();
        var system = new ModellerCalculationGroup
        {
            CalculationGroupName = "Time Intelligence",
            CalculationItems = new[] { new ModellerCalculationItem { CalculationItemName = "Current", Expression = "SELECTEDMEASURE()" } }
        };
        updater.CreateOrUpdateSystemCalculationGroups(new[] { system }, model);

        // An empty list of user groups removes nothing made by the system pass.
        updater.CreateOrUpdateUserCalculationGroups(new ModellerCalculationGroup[0], model);

        // After both passes the model discourages implicit measures, which Analysis Services
        // requires for calculation groups.
        Assert.True(model.DiscourageImplicitMeasures);
        Assert.Equal("SELECTEDMEASURE()", model.Tables["Time Intelligence"].CalculationGroup.CalculationItems["Current"].Expression);
    }
}
