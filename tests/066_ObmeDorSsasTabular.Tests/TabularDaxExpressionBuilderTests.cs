/*
 * Sets up a tabular model with a Date table and a two-level Calendar hierarchy, wraps a set of two
 * quarter members in a Sum expression template, and builds the DAX for it. The expected output
 * filters SELECTEDMEASURE through TREATAS, with one tuple per member.
 * ResourceTypeInfoManager.Instance is static, so the ??= assignment keeps any manager that another
 * test installed first.
 */
using System;
using GarmeFen.Core.Resources;
using Microsoft.AnalysisServices.Tabular;
using Moq;
using ObmeDor.Ssas.Tabular;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Xunit;
using Hierarchy = Microsoft.AnalysisServices.Tabular.Hierarchy;
using Level = Microsoft.AnalysisServices.Tabular.Level;

// A calculation item's formula turned into the DAX of its tabular calculation group.
public class TabularDaxExpressionBuilderTests
{
    [Fact]
    public void A_set_of_members_from_different_years_and_quarters_filters_only_those_members()
    {
        var table = new Table { Name = "Date" };
        table.Columns.Add(new DataColumn { Name = "Year", DataType = DataType.Int64 });
        table.Columns.Add(new DataColumn { Name = "Quarter", DataType = DataType.String });
        var calendar = new Hierarchy { Name = "Calendar" };
        // The expected tuples follow the level order: ordinal 0 is the Year column and ordinal 1
        // is the Quarter column.
        calendar.Levels.Add(new Level { Name = "Year", Ordinal = 0, Column = table.Columns["Year"] });
        calendar.Levels.Add(new Level { Name = "Quarter", Ordinal = 1, Column = table.Columns["Quarter"] });
        table.Hierarchies.Add(calendar);
        var model = new Model();
        model.Tables.Add(table);

        var set = new SetList();
        // The key &[2024]&[Q1] has one part per level down to Quarter, which gives the tuple
        // (2024, "Q1") in the expected DAX.
        set.Sets.Add(new SetComponentContainerSet(new Member("[Date].[Calendar].[Quarter].&[2024]&[Q1]", "[Date].[Calendar]")));
        set.Sets.Add(new SetComponentContainerSet(new Member("[Date].[Calendar].[Quarter].&[2023]&[Q2]", "[Date].[Calendar]")));
        // The template is built in memory, so its resource type needs only a schema version.
        ResourceTypeInfoManager.Instance ??= Mock.Of<IResourceTypeInfoManager>(m =>
            m.GetTypeInfo(It.IsAny<Type>()) == Mock.Of<ResourceTypeInfo>(i => i.CurrentSchemaVersion == new Version(1, 0)));
        var sum = new ExpressionTemplate { Id = SystemResources.Sum, Type = TemplateType.Numeric, DefaultField = "Set" };
        sum.TemplateFields["Set"] = new ExpressionTemplateField();
        var instance = new ExpressionTemplateInstance(new ResourceReference<ExpressionTemplate>(sum, ResourceReferenceType.Persisted));
        instance.SetInstanceValue("Set", set);

        var dax = new TabularDaxExpressionBuilder(model).Build(new Formula(FormulaType.Numeric, new NumericTemplateInstance(instance)));

        // Year is Int64, so 2024 is written bare. Quarter is a string, so "Q1" is quoted. The
        // columns are listed in level order.
        Assert.Equal("CALCULATE(\n    SELECTEDMEASURE(),\n    TREATAS({(2024, \"Q1\"), (2023, \"Q2\")}, 'Date'[Year], 'Date'[Quarter])\n)", dax);
    }
}
