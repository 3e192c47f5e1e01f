/*
 * Runs the financial-dimension setup for a newly created ledger pipeline. Every collaborator is
 * mocked except the dimension column-name resolver and the chain of updaters. The pipeline
 * creation updater is wrapped around the financial-dimensions pipeline updater, which wraps the
 * foreign-key updater. The foreign-key updater is given the table mappings, the pipeline search,
 * the judge, a lookup pipeline updater and the relationships updater. The test checks three
 * visible effects: the ledger's column selection changes, one lookup step is added, and two
 * relationship states are imported in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.Api.Common.Schema;
using Xunit;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Tests;

public class DimensionRelationshipsTests
{
    [Fact]
    public async Task A_new_ledger_pipeline_looks_up_each_selected_dimension_and_relates_it_to_the_dimensions_pipeline()
    {
        var dataSource = Mock.Of<IConfiguredDataSource>();
        // The ledger's source table. The judge answers true only for this table with the ledger
        // pipeline, and the single shared mapping lists it as an entry table.
        var ledgerTable = new VirtualTableId("dbo", "G_L Entry");
        // The pipeline search mock returns only setPipeline as an existing pipeline loaded from
        // the dimension set entry table.
        var setTable = Pelvazo.DataSource.DynamicsNav.Api.DynamicsNavSchema.DimensionSetEntry.TableId;
        var dept = new DynamicsNavDimension(new DynamicsNavDimensionCode("DEPT"), "Department");

        // The ledger pipeline (from the G/L entries), the dimension set entry pipeline (pivoted per
        // dimension, keyed on the set id) and the department's own pipeline.
        var ledgerSetId = Column("Dimension Set ID");
        // Output column of the lookup. The ledger schema resolves its id, which links the lookup
        // settings' OutputColumnId back to the ledger.
        var lookedUp = Column("Pelvazo_Dim_DEPT");
        var ledger = new Mock<IPipeline<IFromDataSourceTableLoader>>();
        // The ledger has one step with a fresh id, and the verify below expects the lookup to be
        // added at exactly Steps[0].Id.
        ledger.Setup(p => p.Steps).Returns(new[] { Mock.Of<IStep>(s => s.Id == Guid.NewGuid()) });
        ledger.Setup(p => p.Schema[lookedUp.Id]).Returns(lookedUp);
        // At first the loader selects only Amount, so the dimension set id column has to be added
        // to the selection by the updaters.
        ledger.As<IPipeline>().Setup(p => p.Loader).Returns(Mock.Of<IFromDataSourceTableLoader>(l => l.ColumnSelection == new ColumnSelection(new[] { new ColumnId("Amount") })));
        var setKey = Column("Dimension Set ID");
        var setDept = Column("Pelvazo_Dim_DEPT");
        // The set pipeline exposes its pivoted DEPT column by database name. That name must equal
        // the one the real name resolver derives for the DEPT code, or the lookup source is not
        // found.
        var setPipeline = Mock.Of<IPipeline>(p => p.Schema.GetColumnByName(new DatabaseName("Pelvazo_Dim_DEPT")) == setDept);
        var code = Column("Code");
        var deptPipeline = Mock.Of<IPipeline>();

        var search = Mock.Of<IModelPipelineSearch>(s => s.FindExistingPipelines(dataSource, setTable) == new[] { setPipeline });
        var judge = Mock.Of<IPipelineCreatedFromTableJudge>(j => j.IsCreatedFrom(ledger.Object, ledgerTable, dataSource));
        // These are the only columns the updaters can ask for: the ledger's source set id, the set
        // pipeline's DEPT column and the department pipeline's Code column. Any other request
        // returns a default mock value.
        var columns = Mock.Of<IPipelineColumnSearch>(c => c.GetSourceColumn(ledger.Object, "Dimension Set ID") == ledgerSetId
            && c.GetColumn(setPipeline, "Pelvazo_Dim_DEPT") == setDept && c.GetColumn(deptPipeline, "Code") == code);
        // For any model, DEPT resolves to deptPipeline, which gives the cube relationship a
        // target.
        var resolver = Mock.Of<IDynamicsNavFinancialDimensionPipelineResolver>(r => r.FindPipeline(It.IsAny<IReadOnlyModel>(), dataSource, dept) == deptPipeline);
        var references = Mock.Of<IPipelineReferenceStateFactory>(f => f.CreateReferenceState(It.IsAny<IPipeline>()) == Mock.Of<IPipelineReferenceState>());
        var imported = new List<IRelationshipState>();
        var importer = new Mock<IRelationshipImporter>();
        // Records each relationship state imported into the ledger, in call order, and returns it
        // unchanged. The final assertion reads this list.
        importer.Setup(i => i.Import(ledger.Object, It.IsAny<IRelationshipState>())).Returns((IPipeline _, IRelationshipState r) => { imported.Add(r); return r; });
        var lookup = Mock.Of<ILookupSettings>(l => l.OutputColumnId == lookedUp.Id);
        // Lookup settings are returned only when the source column is setDept; the relationship
        // and name passed in can be anything.
        var lookups = Mock.Of<ILookupSettingsFactory>(f => f.Create(It.IsAny<IRelationshipState>(), setDept, It.IsAny<IDatabaseObjectName>()) == lookup);
        var addLookup = new Mock<IAddLookupUpdater>();
        // setKey is the set pipeline's only key column.
        var keys = Mock.Of<IDynamicsNavDimensionLookupPipelineKeysProvider>(k => k.Get(setPipeline) == new[] { setKey });
        // DEPT is the only selected dimension, so exactly one lookup and one cube relationship are
        // expected.
        var selected = Mock.Of<IDynamicsNavAppliedDimensionsProvider>(s => s.GetSelectedDimensions(dataSource, It.IsAny<CancellationToken>()) == Task.FromResult<IEnumerable<IDynamicsNavDimension>>(new[] { dept }));
        // One shared mapping of the SharedNav7DimensionTableMapping type, with the ledger table as
        // its only entry table.
        var mappings = Mock.Of<IDimensionTableMappingsProvider>(m => m.GetAllMappings(dataSource, It.IsAny<CancellationToken>())
            == Task.FromResult<IReadOnlyList<IDimensionTableMapping>>(new IDimensionTableMapping[] { new SharedNav7DimensionTableMapping(new[] { ledgerTable }) }));

        var selection = new Mock<IChangeColumnSelectionUpdater>();
        // The only real naming logic in the test. The relationships updater and the lookup
        // pipeline updater share this instance, so the names they derive agree.
        var names = new DynamicsNavDimensionColumnNameResolver();
        var relationships = new DynamicsNavFinancialDimensionsRelationshipsUpdater(Mock.Of<IReadOnlyModel>(), importer.Object, lookups, columns,
            addLookup.Object, resolver, names, keys, judge, selection.Object, references, null, search);
        var fk = new DynamicsNavFinancialDimensionsFkPipelineUpdater(mappings, search, judge,
            new DynamicsNavDimensionLookupPipelineUpdater(null, names, null, null, resolver), relationships);

        await new DynamicsNavDataSourcePipelineCreationUpdater(new DynamicsNavFinancialDimensionsPipelineUpdater(fk))
            .ConfigurePipeline(ledger.Object, dataSource, selected, CancellationToken.None);

        // The ledger also selects its dimension set key, which the lookups read through.
        selection.Verify(u => u.UpdateColumnSelection(It.Is<IEnumerable<ColumnId>>(ids => ids.Last() == new ColumnId(Pelvazo.DataSource.DynamicsNav.Api.DynamicsNavSchema.DimensionColumns.DimensionSetId)), It.IsAny<IPipeline<ILoaderWithColumnSelection>>()));
        // The lookup goes after the ledger's first step and uses exactly the settings produced for
        // setDept.
        addLookup.Verify(a => a.AddLookup(ledger.Object, ledger.Object.Steps[0].Id, lookup));
        // Expects a FlexibleRelationshipState first, then a CubeRelationshipState with exactly one
        // column mapping. A different count or order fails.
        Assert.Collection(imported,
            r => Assert.IsType<FlexibleRelationshipState>(r),
            r => Assert.Single(Assert.IsType<CubeRelationshipState>(r).Mappings));
    }

    /// <summary>
    /// Each column gets a unique id (its name plus a new Guid) but keeps its plain database name.
    /// This keeps same-named columns, such as the two Dimension Set ID columns, apart in id-based
    /// setups.
    /// </summary>
    private static IColumn Column(string name) =>
        Mock.Of<IColumn>(c => c.Id == new ColumnId(name + Guid.NewGuid()) && c.Name.Database == new DatabaseName(name));
}
