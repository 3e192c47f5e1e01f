/*
 * Checks that DynamicsAx5FinancialDimensionPipelineFactory builds a dimension's own pipeline from
 * the model's dimensions table pipeline, which it finds by data source and table id. The factory
 * creates a from-pipeline pipeline named after the dimension and adds it to the model. It filters
 * the pipeline's step to the dimension code, sets NUM and DATAAREAID as loader keys, and enables
 * dimension analytics. The step holds a real FilterSettings, so the added clause can be read back.
 */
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
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using Xunit;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.Tests;

public class DimensionPipelineTests
{
    [Fact]
    public void A_dimension_gets_its_own_pipeline_from_the_dimensions_table_filtered_to_its_code_and_keyed_by_number_and_company()
    {
        var dataSource = Mock.Of<IConfiguredDataSource>();
        var dimensionsTable = Mock.Of<IPipeline>();
        var code = Column("DIMENSIONCODE");
        var num = Column("NUM");
        var company = Column("DATAAREAID");
        var filter = new FilterSettings();
        // With DefaultValue.Mock, members not set up, such as Analytics.DimensionAnalytics, return
        // mocks, so VerifySet can observe the assignment to Enabled.
        var pipeline = new Mock<IPipeline<IFromPipelineLoader>> { DefaultValue = DefaultValue.Mock };
        var loader = new Mock<ILoader>();
        // The loader is served through the IPipeline interface; SetKeys is verified on it.
        pipeline.As<IPipeline>().Setup(p => p.Loader).Returns(loader.Object);
        pipeline.Setup(p => p.Steps).Returns(new[] { Mock.Of<IStep>(s => s.FilterSettings == filter) });
        pipeline.Setup(p => p.Description).Returns(new LocalizableString());
        pipeline.Setup(p => p.Schema.Columns).Returns(new[] { code, num, company });
        pipeline.Setup(p => p.Schema[company.Id]).Returns(company);
        var model = new Mock<IModel>();

        // The pipeline factory returns the prepared pipeline only for the name "Department" over
        // the found dimensions table, and the column search answers DIMENSIONCODE.
        var factory = new DynamicsAx5FinancialDimensionPipelineFactory(
            model.Object,
            Mock.Of<IFromPipelinePipelineFactory>(f => f.CreatePipeline(It.Is<LocalizableString>(n => n.DefaultCultureValue == "Department"), dimensionsTable) == pipeline.Object),
            Mock.Of<IFromPipelinePipelineConfigurator>(),
            Mock.Of<IPipelineColumnSearch>(s => s.GetColumn(pipeline.Object, "DIMENSIONCODE") == code),
            Mock.Of<IModelPipelineSearch>(s => s.FindExistingPipelines(dataSource, DynamicsAx5DimensionsTable.TableId) == new[] { dimensionsTable }));

        // Dimension code 0, named Department; the pipeline returned must be the one the
        // from-pipeline factory made.
        Assert.Same(pipeline.Object, factory.Create(new DynamicsAx5Dimension(new DimensionCode(0), "Department"), dataSource));

        model.Verify(m => m.AddPipeline(pipeline.Object));
        // The filter root must hold a single clause, added by the factory.
        var clause = Assert.IsType<Clause>(Assert.Single(filter.RootClauseGroup.Children));
        // The clause compares DIMENSIONCODE for equality with the code as text: DimensionCode(0)
        // gives "0".
        Assert.Equal((code.Id, OperatorType.Equal, "0"), (clause.Column.ColumnId, clause.Operator, ((FilterLiteralClauseExpression)clause.ValueExpression).Value));
        // NUM is the key passed first, and the second argument holds only DATAAREAID.
        loader.Verify(l => l.SetKeys(It.Is<ILocalColumnReference>(k => k.ColumnId == num.Id), It.Is<IEnumerable<ILocalColumnReference>>(a => a.Single().ColumnId == company.Id)));
        pipeline.VerifySet(p => p.Analytics.DimensionAnalytics.Enabled = true);
    }

    /// <summary>
    /// Here the id is the name itself, so two columns with the same name would share an id.
    /// </summary>
    private static IColumn Column(string name) =>
        Mock.Of<IColumn>(c => c.Id == new ColumnId(name) && c.Name.Database == new DatabaseName(name) && c.Name.Display == new DisplayName(name));
}
