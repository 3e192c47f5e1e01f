/*
 * Checks DynamicsAxFinancialDimensionPipelineFactory for a dimension stored in the financial tag
 * table. The factory finds the data source's tag, attribute dir category and attribute value
 * pipelines. It creates a pipeline over the tags named after the dimension, adds it to the model,
 * sets table materialization and filters it to the dimension name. It then imports two
 * relationships onto the new pipeline, in order: a cube relationship to the categories and a
 * flexible relationship to the attribute values. The importer records each state it gets, and the
 * test inspects them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using Xunit;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.Tests;

public class FinancialDimensionPipelineTests
{
    [Fact]
    public async Task A_financial_tag_dimension_gets_a_pipeline_from_the_tag_table_filtered_to_its_name_and_related_to_its_category_and_attribute_values()
    {
        var dataSource = Mock.Of<IConfiguredDataSource>();
        // Code 5637144577, name Project, the financial tag table name and Project_Value. The name
        // "Project" is what the filter and the relationship literal must use.
        var dimension = new DynamicsAx7Dimension(new DimensionCode(5637144577), "Project", DynamicsAxDimensionFinancialTagTable.TableName, "Project_Value");

        // The model's tag, attribute dir category and attribute value pipelines; the project's pipeline from the tags.
        var tags = Mock.Of<IPipeline>();
        // Each support pipeline is distinct by identity; lookups below and the reference states
        // key on that identity.
        var categories = Mock.Of<IPipeline>();
        var values = Mock.Of<IPipeline>();
        var filter = new FilterSettings();
        // The new pipeline's step holds a real FilterSettings, so the clause the factory adds can
        // be read back.
        var pipeline = new Mock<IPipeline<IFromPipelineLoader>>();
        pipeline.Setup(p => p.Steps).Returns(new[] { Mock.Of<IStep>(s => s.FilterSettings == filter) });
        pipeline.Setup(p => p.Description).Returns(new LocalizableString());
        // RECID and DIMENSIONATTRIBUTENAME each appear twice, once per pipeline. Column gives each
        // one its own id, so the assertions can tell the new pipeline's columns from the
        // categories' and values' columns.
        var category = Column("FINANCIALTAGCATEGORY");
        var recId = Column("RECID");
        var name = Column("DIMENSIONATTRIBUTENAME");
        var categoryRecId = Column("RECID");
        var entityInstance = Column("ENTITYINSTANCE");
        var valueName = Column("DIMENSIONATTRIBUTENAME");
        // Column search answers per pipeline and name, so the factory must ask the right pipeline
        // for each name to get the ids asserted later.
        var columns = Mock.Of<IPipelineColumnSearch>(s => s.GetColumn(pipeline.Object, "FINANCIALTAGCATEGORY") == category
            && s.GetColumn(pipeline.Object, "RECID") == recId && s.GetColumn(pipeline.Object, "DIMENSIONATTRIBUTENAME") == name
            && s.GetColumn(categories, "RECID") == categoryRecId && s.GetColumn(values, "ENTITYINSTANCE") == entityInstance
            && s.GetColumn(values, "DIMENSIONATTRIBUTENAME") == valueName);
        // Each support table id maps to exactly one pipeline of this data source.
        var search = Mock.Of<IModelPipelineSearch>(s => s.FindExistingPipelines(dataSource, DynamicsAxDimensionFinancialTagTable.TableId) == new[] { tags }
            && s.FindExistingPipelines(dataSource, DynamicsAxDimensionAttributeDirCategoryTable.TableId) == new[] { categories }
            && s.FindExistingPipelines(dataSource, DynamicsAxDimensionAttributeValueTable.TableId) == new[] { values });
        var categoriesReference = Mock.Of<IPipelineReferenceState>();
        var valuesReference = Mock.Of<IPipelineReferenceState>();
        // Reference states are made per target pipeline and checked by identity on each imported
        // relationship.
        var references = Mock.Of<IPipelineReferenceStateFactory>(f => f.CreateReferenceState(categories) == categoriesReference && f.CreateReferenceState(values) == valuesReference);
        var imported = new List<IRelationshipState>();
        var importer = new Mock<IRelationshipImporter>();
        // Each import returns the state it was given and records it in call order.
        importer.Setup(i => i.Import(pipeline.Object, It.IsAny<IRelationshipState>())).Returns((IPipeline _, IRelationshipState r) => { imported.Add(r); return r; });
        var model = new Mock<IModel>();

        // Only the from-pipeline factory is given a result: the prepared pipeline for "Project"
        // over the tags.
        var factory = new DynamicsAxFinancialDimensionPipelineFactory(model.Object, Mock.Of<IOldPipelineFactory>(), Mock.Of<ILookupSettingsFactory>(), columns,
            importer.Object, search, references,
            Mock.Of<IFromPipelinePipelineFactory>(f => f.CreatePipeline(It.Is<LocalizableString>(n => n.DefaultCultureValue == "Project"), tags) == pipeline.Object),
            Mock.Of<IFromPipelinePipelineConfigurator>());

        // CreateDimensionPipeline must return the pipeline the from-pipeline factory made.
        Assert.Same(pipeline.Object, await factory.CreateDimensionPipeline(dimension, dataSource, CancellationToken.None));

        model.Verify(m => m.AddPipeline(pipeline.Object));
        // The new pipeline is forced to table materialization.
        pipeline.Verify(p => p.OverrideMaterializationMode(PipelineMaterializationMode.Table));
        var clause = Assert.IsType<Clause>(Assert.Single(filter.RootClauseGroup.Children));
        // The single filter clause compares the new pipeline's DIMENSIONATTRIBUTENAME for equality
        // with "Project".
        Assert.Equal((name.Id, OperatorType.Equal, "Project"), (clause.Column.ColumnId, clause.Operator, ((FilterLiteralClauseExpression)clause.ValueExpression).Value));
        // Exactly two imports, the category relationship first.
        Assert.Collection(imported,
            r =>
            {
                var toCategory = Assert.IsType<CubeRelationshipState>(r);
                // The category relationship maps the new pipeline's FINANCIALTAGCATEGORY to the
                // categories' RECID.
                Assert.Same(categoriesReference, toCategory.PrimaryKeyReferenceState);
                Assert.Equal((category.Id, categoryRecId.Id), toCategory.Mappings.Select(m => (m.ForeignKey.ColumnId, m.PrimaryKey.ColumnId)).Single());
            },
            r =>
            {
                // RECID = ENTITYINSTANCE and 'Project' = DIMENSIONATTRIBUTENAME on the attribute values.
                var toValues = Assert.IsType<FlexibleRelationshipState>(r);
                Assert.Same(valuesReference, toValues.PrimaryKeyReferenceState);
                // Clause order matters: the first clause uses the new pipeline's RECID, the second
                // the literal "Project". Their primary key sides are ENTITYINSTANCE and
                // DIMENSIONATTRIBUTENAME of the values, joined by And.
                var clauses = toValues.RootClauseGroup.Clauses().Cast<RelationshipClauseState>().ToList();
                Assert.Equal(LogicalOperator.And, toValues.RootClauseGroup.LogicalOperator);
                Assert.Equal(recId.Id, ((FlexibleRelationshipForeignKeyColumnClauseExpression)clauses[0].ForeignKeyExpression).Column.ColumnId);
                Assert.Equal("Project", ((FlexibleRelationshipForeignKeyLiteralClauseExpression)clauses[1].ForeignKeyExpression).Value);
                Assert.Equal(new[] { entityInstance.Id, valueName.Id },
                    clauses.Select(c => ((FlexibleRelationshipPrimaryKeyColumnClauseExpressionState)c.PrimaryKeyExpressionState).Column.ColumnId));
            });
    }

    /// <summary>
    /// A new Guid is appended to each id, which keeps the two RECID and the two
    /// DIMENSIONATTRIBUTENAME columns apart.
    /// </summary>
    private static IColumn Column(string name) =>
        Mock.Of<IColumn>(c => c.Id == new ColumnId(name + Guid.NewGuid()) && c.Name.Database == new DatabaseName(name) && c.Name.Display == new DisplayName(name));
}
