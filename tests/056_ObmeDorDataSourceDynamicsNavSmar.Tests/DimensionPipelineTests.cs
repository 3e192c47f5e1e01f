/*
 * Checks how the NAV financial dimension pipeline factory builds a dimension's pipeline from the
 * data source's dimension set entry pipeline. The model-pipeline search finds the set entries
 * pipeline, and the from-pipeline factory returns a mocked pipeline named after the dimension. The
 * test then verifies what the factory does to that pipeline. It adds it to the model, materializes
 * it as a table and filters Dimension Code to the dimension's code. It keys the pipeline on set ID
 * with company as an extra key and enables dimension analytics with attributes for set ID and
 * value code only, the value showing its caption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Xunit;
using static Pelvazo.DataSource.DynamicsNav.Api.DynamicsNavSchema;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Tests;

public class DimensionPipelineTests
{
    [Fact]
    public void A_dimension_gets_a_pipeline_from_the_set_entries_filtered_to_its_code_keyed_by_set_and_company_showing_value_names()
    {
        // The dimension set entry pipeline of the data source, with its value caption calculation.
        var dataSource = Mock.Of<IConfiguredDataSource>();
        var value = Column(DimensionSetEntry.Columns.DimensionValueCode);
        var caption = Column("Dimension Value Caption");
        // The caption column is found in the set entries schema only under this exact id. The
        // value code's name column is later asserted to point at it.
        var setEntries = Mock.Of<IPipeline>(p => p.Schema[new ColumnId("Dimension Value Caption_DF17903E-3828-4AA2-8A54-9D5EFE29514F")] == caption);

        // The department's pipeline as the from-pipeline factory makes it.
        var code = Column(DimensionSetEntry.Columns.DimensionCode);
        // Unlike the other columns, the set ID column's id is its bare name rather than name plus
        // a new GUID.
        var setId = Column(DimensionSetEntry.Columns.DimensionSetId, new ColumnId(DimensionSetEntry.Columns.DimensionSetId));
        var company = Column("Pelvazo_Company");
        var filter = new FilterSettings();
        var loader = new Mock<ILoader>();
        var attributes = new Dictionary<ColumnId, IAttributeAnalytics>();
        // Caches attribute analytics per column id. The objects the factory reaches through the
        // indexer and through ColumnAnalytics are then the same ones the assertions read.
        // SetupAllProperties lets Enabled and NameColumn keep assigned values.
        IAttributeAnalytics Attribute(ColumnId id) =>
            attributes.TryGetValue(id, out var a) ? a : attributes[id] = new Mock<IAttributeAnalytics>().SetupAllProperties().Object;
        IColumnAnalytics Analytics(ColumnId id) =>
            new Mock<IColumnAnalytics>().SetupProperty(c => c.AttributeAnalytics, Attribute(id)).Object;
        // DefaultValue.Mock makes DimensionAnalytics return a mock instead of null, so the factory
        // can set Enabled on it and VerifySet can check it.
        var analytics = new Mock<IPipelineAnalytics> { DefaultValue = DefaultValue.Mock };
        analytics.Setup(a => a[It.IsAny<ColumnId>()]).Returns((ColumnId id) => Analytics(id));
        // Builds an attribute entry for all four columns, so the later lookup by id finds each of
        // them.
        analytics.Setup(a => a.ColumnAnalytics).Returns(new[] { setId, value, code, company }.ToDictionary(c => c.Id, c => Analytics(c.Id)));
        var pipeline = new Mock<IPipeline<IFromPipelineLoader>>();
        pipeline.As<IPipeline>().Setup(p => p.Loader).Returns(loader.Object);
        pipeline.Setup(p => p.Steps).Returns(new[] { Mock.Of<IStep>(s => s.FilterSettings == filter) });
        pipeline.Setup(p => p.Description).Returns(new LocalizableString());
        pipeline.Setup(p => p.Schema.Columns).Returns(new[] { setId, value, code, company });
        pipeline.Setup(p => p.Analytics).Returns(analytics.Object);
        var model = new Mock<IModel>();
        model.Setup(m => m.SourceDimensionsVersion).Returns(2);

        var factory = new DynamicsNavFinancialDimensionPipelineFactory(
            model.Object,
            Mock.Of<IFromPipelinePipelineFactory>(f => f.CreatePipeline(It.Is<LocalizableString>(n => n.DefaultCultureValue == "Department"), setEntries) == pipeline.Object),
            Mock.Of<IFromPipelinePipelineConfigurator>(),
            Mock.Of<IPipelineColumnSearch>(s => s.GetColumn(pipeline.Object, DimensionSetEntry.Columns.DimensionCode) == code
                && s.GetColumn(pipeline.Object, "Pelvazo_Company") == company
                && s.GetSourceColumn(setEntries, DimensionSetEntry.Columns.DimensionValueCode) == value),
            Mock.Of<IModelPipelineSearch>(s => s.FindExistingPipelines(dataSource, DimensionSetEntry.TableId) == new[] { setEntries }));

        // Create must return the very pipeline the from-pipeline factory made.
        Assert.Same(pipeline.Object, factory.Create(new DynamicsNavDimension(new DynamicsNavDimensionCode("DEPT"), "Department"), dataSource));

        model.Verify(m => m.AddPipeline(pipeline.Object));
        pipeline.Verify(p => p.OverrideMaterializationMode(PipelineMaterializationMode.Table));
        var clause = Assert.IsType<Clause>(Assert.Single(filter.RootClauseGroup.Children));
        Assert.Equal((code.Id, OperatorType.Equal, "DEPT"), (clause.Column.ColumnId, clause.Operator, ((FilterLiteralClauseExpression)clause.ValueExpression).Value));
        // The key is the set ID column, with exactly one additional key: the company column.
        loader.Verify(l => l.SetKeys(It.Is<ILocalColumnReference>(k => k.ColumnId == setId.Id), It.Is<IEnumerable<ILocalColumnReference>>(a => a.Single().ColumnId == company.Id)));
        analytics.VerifySet(a => a.DimensionAnalytics.Enabled = true);
        // In the order setId, value, code, company: only set ID and value code become enabled
        // attributes, while the dimension code and company stay off.
        Assert.Equal(new[] { true, true, false, false }, new[] { setId, value, code, company }.Select(c => attributes[c.Id].Enabled));
        Assert.Equal(caption.Id, attributes[value.Id].NameColumn.ColumnId);
    }

    /// <summary>
    /// Each call appends a new GUID to the name, so two columns with the same name still have
    /// different ids.
    /// </summary>
    private static IColumn Column(string name) => Column(name, new ColumnId(name + Guid.NewGuid()));

    private static IColumn Column(string name, ColumnId id) =>
        Mock.Of<IColumn>(c => c.Id == id && c.Name.Database == new DatabaseName(name) && c.Name.Display == new DisplayName(name));
}
