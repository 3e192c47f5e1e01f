/*
 * Resolves the REST result-table materializer from the container for a geocoding step and inspects
 * what it sends to a mocked warehouse. The materializer queries the distinct locations in the
 * previous step's table that have no stored answer and calls the REST client. It then populates a
 * temporary table with the client's answers, inserts them into the shared geocoding result table
 * and drops the temporary table. The warehouse mock captures the query and the modify statements
 * so their shape can be checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Moq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph.Expressions;
using Serilog;
using Xunit;
using IRestClient = ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client.IRestClient;

namespace ObmeDor.Core.Tests;

/// <summary>
/// The REST step's result-table job as the container builds it (the endpoint's client is the outside service, a
/// stand-in here): only the step's locations with no stored answer are sent, and the answers reach the result table
/// with the location hashed as its key and kept unhashed beside it.
/// </summary>
public class RestResultTableMaterializerTests
{
    [Fact]
    public void A_geocoding_step_sends_only_unanswered_locations_and_stores_the_answers_keyed_by_the_hashed_location()
    {
        var address = new Column(new ColumnId("addr"), new DisplayName("Address"), StringDataType.Max);
        var settings = RestSettings.New();
        // Points the geocoding location input at the Address column, and the with expressions keep
        // every other default setting.
        settings = settings with { GeocodingConfiguration = settings.GeocodingConfiguration with { LocationInputColumn = new LocalColumnReference(address) } };
        // The step's input schema holds only the Address column.
        var step = Mock.Of<IRestStep>(s => s.RestSettings == settings && s.InputSchema == new PipelineTableSchema(new IColumn[] { address }));
        var pipeline = Mock.Of<IPipeline>();
        var answers = Mock.Of<IDataTable>();
        var client = new Mock<IRestClient>();
        // The setup matches only this exact settings instance, so the answers are returned only
        // when the step's own settings are passed.
        client.Setup(c => c.FetchRestResults(It.IsAny<IDataTable>(), settings, It.IsAny<ILogger>(), It.IsAny<CancellationToken>())).Returns(answers);
        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(client.Object);
        // Names the table written by the previous step, which the materializer reads as its input.
        builder.RegisterInstance(Mock.Of<IPipelineWarehouseTableIds>(ids => ids.GetPreviousStepTableId(pipeline, step) == new RestResultTempTableId("StepInput")));
        var warehouse = new Mock<IWarehouseCommandExecutor>();
        IQuerySql asked = null;
        // Records the single query issued and returns an empty mock table.
        warehouse.Setup(w => w.ExecuteTableQuery(It.IsAny<IQuerySql>(), It.IsAny<CancellationToken>())).Callback<IQuerySql, CancellationToken>((q, _) => asked = q).Returns(Mock.Of<IDataTable>());
        IReadOnlyList<IModifySql> stored = null;
        warehouse.Setup(w => w.ExecuteNonQuery(It.IsAny<IReadOnlyList<IModifySql>>(), It.IsAny<CancellationToken>())).Callback<IReadOnlyList<IModifySql>, CancellationToken>((s, _) => stored = s);

        builder.Build().Resolve<IRestResultTableMaterializer>()
            .Materialize(pipeline, step, new MaterializeInfo(), warehouse.Object, Serilog.Core.Logger.None, CancellationToken.None);

        // Distinct locations, left-outer-joined to the stored answers and filtered on IS NULL,
        // select only the locations that have no answer yet.
        var select = Assert.IsType<QSelect>(asked);
        Assert.Equal(QSelectType.Distinct, select.SelectType);
        Assert.Equal(new[] { "location" }, select.Columns.Select(c => c.ColumnName));
        Assert.Equal(QJoinType.LeftOuter, Assert.Single(select.JoinStatements).JoinType);
        Assert.Contains(select.Constraints, c => c is QNullConstraint { NullConstraintOperator: NullConstraintOperator.IsNull });
        // The client's answers are first written to a temporary table.
        warehouse.Verify(w => w.PopulateTable(It.IsAny<RestResultTempTableId>(), answers, It.IsAny<MaterializeInfo>(), It.IsAny<ILogger>(), It.IsAny<CancellationToken>()));
        // A single insert-from-select then moves the answers into the shared result table.
        var insert = Assert.IsType<QInsertFromSelect>(Assert.Single(stored));
        Assert.Equal(GeocodingRestSchema.SharedResultTable, insert.Table);
        // The hashed location comes first as the key, then the unhashed location under its derived
        // name, then latitude and longitude.
        Assert.Equal(new[] { "location", RestResultSchemaHelper.GetUnhashedColumnName("location"), "latitude", "longitude" }, insert.Select.Columns.Select(c => c.ColumnName));
        // The key column is a hash expression rather than the raw location text.
        Assert.IsType<QHash>(((QExpressionColumn)insert.Select.Columns.First()).Expression);
        // The temporary table is dropped once the insert has been issued.
        warehouse.Verify(w => w.DropTable(It.IsAny<RestResultTempTableId>(), It.IsAny<CancellationToken>()));
    }
}
