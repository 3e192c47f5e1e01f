/*
 * Runs DynamicsAxDataSourceOnSolutionDeploymentUpdater, with a real
 * DynamicsAxMissingCompanyColumnUpdater, over two table pipelines that differ only in whether
 * their source schema holds DATAAREAID. The missing-column updater takes its loader and
 * initial-step company column providers from an Autofac container registered from its own
 * assembly. Removal of column references and of columns goes to Moq objects whose calls are
 * verified. The Table helper registers each pipeline's loader with the shared
 * ISourceLoaderProvider mock, which the container also holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.AttributeExtensions;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsAx.Smart.Modules;
using ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;
using ObmeDor.ModelUpdating;
using Xunit;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Tests;

public class CompanyColumnTests
{
    // An AX company-specific table carries its company column (DATAAREAID) from the source; on deployment the
    // connector keeps the pipeline's company column in step with the source table: a table whose source still has
    // it keeps it, one whose source lost it has it removed from its first step (references first).
    [Fact]
    public async Task On_deployment_a_table_keeps_its_company_column_only_while_its_source_table_has_one()
    {
        var removeReferences = new Mock<IRemoveColumnReferencesUpdater>();
        var removeColumns = new Mock<IRemoveColumnsCascader>();
        var sourceLoaders = new Mock<ISourceLoaderProvider>();
        var builder = new ContainerBuilder();
        builder.RegisterAttributedClasses(typeof(DynamicsAxMissingCompanyColumnUpdater).Assembly);
        builder.RegisterInstance(Mock.Of<IPipelineCreatedFromTableJudge>()).As<IPipelineCreatedFromTableJudge>();
        builder.RegisterInstance(sourceLoaders.Object).As<ISourceLoaderProvider>();
        // The using declaration disposes the container when the test ends.
        using var container = builder.Build();
        // Only the company column updater is real; the other collaborators are Moq objects with no
        // setups.
        var updater = new DynamicsAxDataSourceOnSolutionDeploymentUpdater(Mock.Of<IDynamicsAxCompanySourceFilterUpdater>(),
            new DynamicsAxMissingCompanyColumnUpdater(removeReferences.Object, removeColumns.Object,
                container.Resolve<ILoaderCompanyColumnProviderFactory>(), container.Resolve<IInitialStepCompanyColumnProvider>()),
            Mock.Of<IDynamicsAxSourceCalendarsPipelineUpdater>(), Mock.Of<IDynamicsAxVirtualCompaniesRefresher>(), Mock.Of<IPipelineCreatedFromTableJudge>());

        var kept = Table(sourceLoaders, sourceHasCompany: true, out _);
        var lost = Table(sourceLoaders, sourceHasCompany: false, out var lostCompanyColumn);
        await updater.UpdateForSolutionDeployment(kept, Mock.Of<IConfiguredDataSource>(), CancellationToken.None);
        await updater.UpdateForSolutionDeployment(lost, Mock.Of<IConfiguredDataSource>(), CancellationToken.None);

        // For the lost table, references to its DATAAREAID are removed first, and then that column
        // alone is removed from the initial step, by id.
        removeReferences.Verify(r => r.RemoveReferencesToColumn(lost, lostCompanyColumn.Id));
        removeColumns.Verify(r => r.RemoveFromInitialStep(lost, It.Is<IReadOnlyList<ColumnId>>(ids => ids.SequenceEqual(new[] { lostCompanyColumn.Id }))));
        // No other calls means the kept table, whose source still has the column, caused no
        // removal.
        removeReferences.VerifyNoOtherCalls();
        removeColumns.VerifyNoOtherCalls();
    }

    // A table pipeline whose first step reads ACCOUNTNUM and DATAAREAID; its source table has DATAAREAID or not.
    private static IPipeline<IFromDataSourceTableLoader> Table(Mock<ISourceLoaderProvider> sourceLoaders, bool sourceHasCompany, out IColumn stepCompanyColumn)
    {
        var account = Column("ACCOUNTNUM");
        stepCompanyColumn = Column("DATAAREAID");
        // The first step reads both columns in either case.
        var stepColumns = new[] { account, stepCompanyColumn };
        var stepSchema = new Mock<IPipelineTableSchema>();
        stepSchema.Setup(s => s.Columns).Returns(stepColumns);
        foreach (var c in stepColumns)
            stepSchema.Setup(s => s.GetColumnByName(c.Name.Database)).Returns(c);
        var step = Mock.Of<IStep>(s => s.InputSchema == stepSchema.Object);

        // Without the company column, the source has only ACCOUNTNUM, so DATAAREAID is in the step
        // but not in the source.
        var sourceColumns = sourceHasCompany ? stepColumns : new[] { account };
        var sourceSchema = new Mock<IPipelineTableSchema>();
        sourceSchema.Setup(s => s.Columns).Returns(sourceColumns);
        foreach (var c in sourceColumns)
        {
            sourceSchema.Setup(s => s.GetColumnByName(c.Name.Database)).Returns(c);
            // The source schema can also be indexed by column id.
            sourceSchema.Setup(s => s[c.Id]).Returns(c);
        }
        var loader = new Mock<IFromDataSourceTableLoader>();
        // Moq mocks DataSource recursively, so the nested Resolve() call returns a configured data
        // source.
        loader.Setup(l => l.DataSource.Resolve()).Returns(Mock.Of<IConfiguredDataSource>());
        loader.Setup(l => l.SourceSchema).Returns(sourceSchema.Object);
        var pipeline = new Mock<IPipeline<IFromDataSourceTableLoader>>();
        pipeline.Setup(p => p.Loader).Returns(loader.Object);
        // Loader is set up both on the generic pipeline interface and on IPipeline, so either way
        // of reading it returns this loader.
        pipeline.As<IPipeline>().Setup(p => p.Loader).Returns(loader.Object);
        pipeline.As<IPipeline>().Setup(p => p.Steps).Returns(new[] { step });
        // Each call adds a setup for its own loader, so the shared provider serves both tables.
        sourceLoaders.Setup(p => p.GetSourceLoader(loader.Object)).Returns(loader.Object);
        return pipeline.Object;
    }

    private static IColumn Column(string name) =>
        Mock.Of<IColumn>(c => c.Id == new ColumnId(name + Guid.NewGuid()) && c.Name.Database == new DatabaseName(name));
}
