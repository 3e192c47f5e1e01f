/*
 * Runs the container's REST client against an HttpListener on a free loopback port and checks both
 * the requests it sends and the table it returns. The server task answers exactly two requests.
 * For each it records the method, the query string and the X-Key header, and replies with JSON
 * holding a population equal to the city name's length times 1000 and the upper-cased city name.
 * The client is set up as a custom endpoint with one column parameter, one literal parameter, one
 * header and two JSON-path outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel;
using SqlStringDataType = ObmeDor.SqlGraph.DataTypes.SqlStringDataType;
using IntegerDataType = ObmeDor.Core.Relational.IntegerDataType;
using StringDataType = ObmeDor.Core.Relational.StringDataType;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// The REST step's client as the container builds it, against a local endpoint: each input row of a custom step
/// goes out as a GET with its query parameters (literal and column) and headers, and the answer's values at the
/// configured JSON paths come back as the result table's outputs beside the inputs.
/// </summary>
public class RestClientTests
{
    [Fact]
    public void A_custom_step_sends_each_row_to_its_endpoint_and_maps_the_answers_into_the_result_table()
    {
        var port = FreePort();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/lookup/");
        listener.Start();
        var asked = new List<string>();
        // Runs on a separate task because GetContext blocks until a request arrives, while the
        // client call below runs on the test thread.
        var server = Task.Run(() =>
        {
            // Exactly two requests are served, one for each input row.
            for (var i = 0; i < 2; i++)
            {
                var context = listener.GetContext();
                var city = context.Request.QueryString["city"];
                asked.Add($"{context.Request.HttpMethod} {context.Request.Url.Query} {context.Request.Headers["X-Key"]}");
                // Oslo has 4 letters, so its population is 4000. Lisbon has 6 letters, so its
                // population is 6000.
                var body = Encoding.UTF8.GetBytes($"{{\"data\":{{\"population\":{city.Length * 1000},\"name\":\"{city.ToUpperInvariant()}\"}}}}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });

        var custom = CustomRestConfiguration.New() with
        {
            Url = $"http://127.0.0.1:{port}/lookup/",
            QueryParameters = [new CustomQueryParameter("city", new QueryColumnValue(null)), new CustomQueryParameter("units", new QueryLiteralValue("metric"))],
            Headers = [new CustomHeader("X-Key", "secret")],
            ResponseOutputColumns =
            [
                new ResponseConfiguration(new RestOutputColumnConfiguration(ColumnId.New(), new DatabaseObjectName(new DisplayName("Population"))), "$.data.population", new IntegerDataType()),
                new ResponseConfiguration(new RestOutputColumnConfiguration(ColumnId.New(), new DatabaseObjectName(new DisplayName("Name"))), "$.data.name", StringDataType.Max),
            ],
        };
        // The Custom endpoint type makes the client use the custom configuration above.
        var settings = RestSettings.New() with { RestEndpointType = RestEndpointType.Custom, CustomRestConfiguration = custom };
        // Two input rows, each with the single string column city.
        var inputs = new DataTable(new DataTableSchema([new DataRowColumn("city", SqlStringDataType.Max)]), [new DataRow(["Oslo"]), new DataRow(["Lisbon"])]);
        var builder = ModellerContainer.Builder();
        // A real HTTP client factory is registered, so the requests actually reach the listener.
        builder.RegisterInstance<System.Net.Http.IHttpClientFactory>(new GarmeFen.Core.Http.HttpClientFactory());

        var results = builder.Build().Resolve<IRestClient>().FetchRestResults(inputs, settings, Serilog.Core.Logger.None, CancellationToken.None);

        // Allows the server task ten seconds to finish serving both requests.
        Assert.True(server.Wait(TimeSpan.FromSeconds(10)));
        // Requests go out in input-row order, with the column parameter before the literal one and
        // the header value attached to each.
        Assert.Equal(new[] { "GET ?city=Oslo&units=metric secret", "GET ?city=Lisbon&units=metric secret" }, asked);
        // Input columns are kept first, and the outputs are named output_0 and output_1 in their
        // configured order.
        Assert.Equal(new[] { "city", "output_0", "output_1" }, results.Schema.Columns.Select(c => c.ColumnName));
        // Values are flattened row by row, and the integer output comes back as a long.
        Assert.Equal(new object[] { "Oslo", 4000L, "OSLO", "Lisbon", 6000L, "LISBON" }, results.Rows.SelectMany(r => r.Values));
    }

    private static int FreePort()
    {
        // Port 0 makes the operating system choose a free loopback port, which is read back and
        // released so the listener can bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
