/*
 * Builds an Autofac container from the attributed classes and default registrations of the
 * assembly that holds IPipeline, with the model, the logger and the source-table reader replaced
 * by mocks. The reader reports the GLEntry table for companies A and B. The data suppliers
 * provider keeps only the tables whose company passes the selection check. The surviving
 * supplier's source table is then decoded back to its company table id to show which company was
 * kept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Reflection.Assemblies;
using Serilog;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// A virtual table's data suppliers as the modeller's container builds them (the data-source host's table reader
/// stands in): a company data source gives one supplier per selected company's table.
/// </summary>
public class DataSourceSourceTablesTests
{
    [Fact]
    public void A_company_data_source_gives_a_supplier_for_each_selected_company_only()
    {
        var builder = new AutofacContainerBuilder();
        builder.RegisterAttributedClasses(typeof(IPipeline).Assembly);
        builder.DefaultRegistrations(new AssemblyList(typeof(IPipeline).Assembly));
        builder.RegisterInstance(Mock.Of<IReadOnlyModel>());
        builder.RegisterInstance(Mock.Of<ILogger>());
        var gl = new TableId("dbo", "GLEntry");
        // Any data source and virtual table gets the same two company tables, as an already
        // completed task.
        builder.RegisterInstance(Mock.Of<IDataSourceSourceTablesReader>(r =>
            r.GetCompanyTableIds(It.IsAny<IConfiguredDataSource>(), It.IsAny<VirtualTableId>(), It.IsAny<CancellationToken>()) ==
            Task.FromResult<IEnumerable<CompanyTableId>>(new[] { new CompanyTableId(gl, new CompanyValue("A")), new CompanyTableId(gl, new CompanyValue("B")) })));
        var container = builder.Build();

        var virtualSupplier = Mock.Of<IVirtualDataSupplier>(v => v.DataSource == Mock.Of<IConfiguredDataSource>() && v.TableId == new VirtualTableId("dbo", "GLEntry"));
        var suppliers = container.Resolve<IDataSuppliersProvider>()
            .GetDataSuppliersForSelectedCompanies(virtualSupplier, new OnlyCompany("A"), CancellationToken.None).ToList();

        // Only A passes OnlyCompany, so B's table yields no supplier.
        var supplier = Assert.Single(suppliers);
        Assert.Equal(new CompanyTableId(gl, new CompanyValue("A")), container.Resolve<ICompanySourceTableIdEncoder>().Decode(supplier.SourceTable));
    }

    /// <summary>
    /// A company is selected when its Value equals the single name given to the constructor.
    /// </summary>
    private sealed class OnlyCompany(string company) : ISelectedCompanies
    {
        public bool IsCompanySelected(CompanyValue value) => value.Value == company;
    }

    /// <summary>
    /// Limits the default registrations to the assemblies given, here just the one holding
    /// IPipeline.
    /// </summary>
    private sealed class AssemblyList(params Assembly[] assemblies) : IPelvazoAssemblyProvider
    {
        public IEnumerable<Assembly> Assemblies { get; } = assemblies;
    }
}
