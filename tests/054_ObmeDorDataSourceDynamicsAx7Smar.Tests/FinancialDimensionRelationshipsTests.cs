/*
 * Checks how DynamicsAx7FinancialDimensionsFkPipelineUpdater, through
 * DynamicsAx7FinancialDimensionsFkNewSelectedColumnsUpdater, links a pipeline with a
 * DEFAULTDIMENSION column to the selected financial dimensions. The updater imports a relationship
 * from the pipeline to the value-set pipeline on its RECID. It adds a lookup of the dimension's
 * value-set column to the pipeline's first step, then imports a relationship from that lookup's
 * output and the company column to the dimension's own pipeline. Both relationships go through the
 * importer, which records them in order for the assertions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using Xunit;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.Tests;

public class FinancialDimensionRelationshipsTests
{
    [Fact]
    public async Task A_new_pipeline_with_a_default_dimension_looks_up_each_selected_dimension_and_relates_it_by_value_and_company()
    {
        var dataSource = Mock.Of<IConfiguredDataSource>();
        // Department with code 5637144576; Department_Value names the value-set column that the
        // lookup reads.
        var dept = new DynamicsAx7Dimension(new DimensionCode(5637144576), "Department", "DimAttributeOMDepartment", "Department_Value");

        // A customer table pipeline keyed to the value sets by DEFAULTDIMENSION, the value-set pipeline
        // (one column a dimension) and the department's own pipeline, per company.
        var defaultDimension = Column("DEFAULTDIMENSION");
        var fkCompany = Column("DATAAREAID");
        // The customers pipeline has one step with an id; the lookup must be added to that step.
        var customers = Mock.Of<IPipeline>(p => p.Steps == new[] { Mock.Of<IStep>(s => s.Id == Guid.NewGuid()) });
        var recId = Column("RECID");
        var setValue = Column("Department_Value");
        var valueSets = Mock.Of<IPipeline>();
        var value = Column("VALUE");
        var pkCompany = Column("DATAAREAID");
        var deptPipeline = Mock.Of<IPipeline>();

        var columns = new Mock<IPipelineColumnSearch>();
        // Column search answers per pipeline and name: DEFAULTDIMENSION on customers, RECID and
        // Department_Value on the value sets, and VALUE on the department pipeline.
        columns.Setup(c => c.GetColumn(customers, "DEFAULTDIMENSION")).Returns(defaultDimension);
        columns.Setup(c => c.GetColumn(valueSets, "RECID")).Returns(recId);
        columns.Setup(c => c.GetColumn(valueSets, "Department_Value")).Returns(setValue);
        columns.Setup(c => c.GetColumn(deptPipeline, "VALUE")).Returns(value);
        // The hydrated lookup shares the output id "lookup" with the created lookup settings, so
        // the second relationship's foreign key can be checked against that id.
        var lookedUp = Mock.Of<IHydratedLookupSettings>(l => l.OutputColumnId == new ColumnId("lookup") && l.Name.Display == new DisplayName("Dimension Department")
            && l.Name.Database == new DatabaseName("Department_Value"));
        // The first GetLookup call returns null and the second returns the hydrated lookup.
        columns.SetupSequence(c => c.GetLookup(customers, valueSets, "Department_Value")).Returns((IHydratedLookupSettings)null).Returns(lookedUp);
        var lookup = Mock.Of<ILookupSettings>(l => l.OutputColumnId == new ColumnId("lookup"));
        // The factory returns the lookup only for the value-set column with display name
        // "Dimension Department", which ties the lookup name to the dimension name.
        var lookups = Mock.Of<ILookupSettingsFactory>(f => f.Create(It.IsAny<IRelationshipState>(), setValue, new DisplayName("Dimension Department")) == lookup);
        var imported = new List<ICubeRelationshipState>();
        var importer = new Mock<IRelationshipImporter>();
        // Every relationship imported onto customers is recorded in order and returned as given.
        importer.Setup(i => i.Import(customers, It.IsAny<IRelationshipState>())).Returns((IPipeline _, IRelationshipState r) => { imported.Add((ICubeRelationshipState)r); return r; });
        // Company mapping: the department pipeline's DATAAREAID is the primary key side, and
        // customers' DATAAREAID, fetched asynchronously, is the foreign key side.
        var companies = Mock.Of<IDynamicsAxCompanyMappingProvider>(p => p.GetPrimaryKeyInCompanyMapping(deptPipeline) == pkCompany
            && p.GetForeignKeyInCompanyMapping(customers, deptPipeline, It.IsAny<CancellationToken>()) == Task.FromResult(fkCompany));
        var addLookup = new Mock<IAddLookupUpdater>();
        var references = Mock.Of<IPipelineReferenceStateFactory>(f => f.CreateReferenceState(valueSets) == Mock.Of<IPipelineReferenceState>()
            && f.CreateReferenceState(deptPipeline) == Mock.Of<IPipelineReferenceState>());
        // The resolver finds the department pipeline for Department, and the pipeline search
        // supplies the single value-set pipeline of the data source.
        var updater = new DynamicsAx7FinancialDimensionsFkPipelineUpdater(new DynamicsAx7FinancialDimensionsFkNewSelectedColumnsUpdater(lookups, importer.Object,
            Mock.Of<IDynamicsAx6And7FinancialDimensionPipelineResolver>(r => r.FindPipeline(dataSource, dept) == deptPipeline), columns.Object,
            Mock.Of<IDynamicsAxCompanyMappingProviderFactory>(f => f.Create(dataSource) == companies), addLookup.Object, references,
            Mock.Of<IModelPipelineSearch>(s => s.FindExistingPipelines(dataSource, DynamicsAxDimensionAttributeValueSetTable.TableId) == new[] { valueSets })));

        // ShouldUpdatePipeline must answer true for customers.
        Assert.True(updater.ShouldUpdatePipeline(customers, dataSource));
        // The selected dimensions are just Department, so exactly one lookup and one relationship
        // to a dimension pipeline are expected.
        await updater.LinkToFinancialDimensions(customers, dataSource,
            Mock.Of<IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension>>(p => p.GetSelectedDimensions(dataSource, It.IsAny<CancellationToken>()) == Task.FromResult<IEnumerable<DynamicsAx7Dimension>>(new[] { dept })),
            CancellationToken.None);

        // The lookup goes onto customers' first step.
        addLookup.Verify(a => a.AddLookup(customers, customers.Steps[0].Id, lookup));
        Assert.Collection(imported,
            r => Assert.Equal(recId.Id, r.Mappings.Single().PrimaryKey.ColumnId),
            r => Assert.Equal(new[] { (new ColumnId("lookup"), value.Id), (fkCompany.Id, pkCompany.Id) }, r.Mappings.Select(m => (m.ForeignKey.ColumnId, m.PrimaryKey.ColumnId))));
    }

    /// <summary>
    /// Only database names are set; a new Guid makes each id distinct, so the two DATAAREAID
    /// columns differ.
    /// </summary>
    private static IColumn Column(string name) =>
        Mock.Of<IColumn>(c => c.Id == new ColumnId(name + Guid.NewGuid()) && c.Name.Database == new DatabaseName(name));
}
