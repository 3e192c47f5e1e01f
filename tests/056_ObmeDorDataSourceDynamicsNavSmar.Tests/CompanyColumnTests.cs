/*
 * Checks the NAV solution-deployment update for company columns. A table pipeline whose source
 * schema has a Pelvazo_Company column gets that column added to its selection. A pipeline whose
 * source schema lacks it is left alone. The updater gets a null first argument and a real
 * missing-company-column updater over a mocked selection updater, and both tables go through the
 * same instance.
 */
using System.Collections.Generic;
using System.Linq;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.DataSource.DynamicsNav.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions;
using Xunit;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Tests;

public class CompanyColumnTests
{
    private static readonly ColumnId Amount = new("Amount");

    [Fact]
    public void On_deployment_each_company_specific_table_selects_the_company_column_its_source_adds()
    {
        var selection = new Mock<IChangeColumnSelectionUpdater>();
        var updater = new DynamicsNavDataSourceOnSolutionDeploymentUpdater(null, new DynamicsNavMissingCompanyColumnUpdater(selection.Object));
        var company = Mock.Of<IColumn>(c => c.Id == new ColumnId("Pelvazo_Company"));
        var companyTable = Pipeline(company);
        var sharedTable = Pipeline(null);

        updater.UpdateForSolutionDeployment(companyTable);
        updater.UpdateForSolutionDeployment(sharedTable);

        // The new selection keeps Amount first and appends the company column. VerifyNoOtherCalls
        // proves the table without the column caused no update.
        selection.Verify(s => s.UpdateColumnSelection(It.Is<IEnumerable<ColumnId>>(ids => ids.SequenceEqual(new[] { Amount, company.Id })), companyTable));
        selection.VerifyNoOtherCalls();
    }

    // A table pipeline selecting Amount; its source schema has the company column when one is given.
    private static IPipeline<IFromDataSourceTableLoader> Pipeline(IColumn companyColumn)
    {
        // The company column is looked up by database name. When companyColumn is null the lookup
        // returns null, as for a table without company data.
        var schema = Mock.Of<IPipelineTableSchema>(s => s.GetColumnByName(new DatabaseName("Pelvazo_Company")) == companyColumn);
        var loader = Mock.Of<IFromDataSourceTableLoader>(l => l.SourceSchema == schema && l.ColumnSelection == new ColumnSelection(new[] { Amount }));
        return Mock.Of<IPipeline<IFromDataSourceTableLoader>>(p => p.Loader == loader);
    }
}
