/*
 * Drives the server command executors, the portal client and the data source refresher against a
 * LocalServer whose routes mimic the REST and portal APIs. Most tests start from SignInServer,
 * which hands out a token only for the right password, then add routes for the calls under test.
 * They check both the results and the recorded requests: auth headers, query strings, multipart
 * bodies and JSON payloads. PortalRoutes holds a real RSA key so the login handler can decrypt the
 * password the client encrypted.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using ObmeDor.Tableau.Server;
using ObmeDor.Tableau.Vizportal;
using Pelvazo.Collections;
using Xunit;

namespace ObmeDor.Tableau.Tests
{
    public class ServerTests
    {
        private const string Ns = "xmlns='http://tableau.com/api'";
        /// <summary>
        /// Fixed ids let handlers embed them in replies and let asserts compare against them. The
        /// site id becomes part of every site-scoped REST path.
        /// </summary>
        private static readonly Guid SiteGuid = Guid.Parse("11111111-2222-3333-4444-555555555555");
        private static readonly Guid ProjectA = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000001");
        private static readonly Guid ProjectB = Guid.Parse("bbbbbbbb-0000-0000-0000-000000000002");

        private static string Sites => "/api/2.3/sites/" + SiteGuid;

        private static LocalServer SignInServer()
        {
            var server = new LocalServer();
            // Sign-in succeeds only when the XML body carries password="secret", returning token
            // tok-1 and the site id that later paths use. Any other password gets a 401 with an
            // error payload.
            server.On("POST", "/api/2.3/auth/signin", request => request.Body.Contains("password=\"secret\"")
                ? new LocalServer.Reply { Body = $"<tsResponse {Ns}><credentials token='tok-1'><site id='{SiteGuid}' contentUrl='sales' /></credentials></tsResponse>" }
                : new LocalServer.Reply { Status = 401, Body = $"<tsResponse {Ns}><error code='401001'><summary>Signin Error</summary><detail>Wrong</detail></error></tsResponse>" });
            server.On("POST", "/api/2.3/auth/signout", "");
            return server;
        }

        /// <summary>
        /// The site name sales is what the sign-in body and the portal switchSite call are expected
        /// to carry.
        /// </summary>
        private static ConnectionInfo Connection(LocalServer server, string password = "secret") =>
            new ConnectionInfo(server.Url, "admin", password, new SiteName("sales"));

        [Fact]
        public async Task Projects_are_listed_page_by_page_through_a_signed_in_session_that_signs_out_when_disposed()
        {
            using var server = SignInServer();
            // With pageSize 100 and totalAvailable 101 the client needs two pages. The second page
            // repeats ProjectA, and the expected result lists it once.
            server.On("GET", Sites + "/projects", request => new LocalServer.Reply
            {
                Body = request.Query.Contains("pageNumber=1")
                    ? $"<tsResponse {Ns}><pagination pageNumber='1' pageSize='100' totalAvailable='101' /><projects><project id='{ProjectA}' name='Default' /></projects></tsResponse>"
                    : $"<tsResponse {Ns}><pagination pageNumber='2' pageSize='100' totalAvailable='101' /><projects><project id='{ProjectA}' name='Default' /><project id='{ProjectB}' name='Sales' /></projects></tsResponse>"
            });

            var executor = await new TableauCommandExecutorFactory().Create(Connection(server), CancellationToken.None);
            var projects = await executor.FetchProjects(CancellationToken.None);
            // The lookup must ignore case: SALES has to find the project named Sales.
            var sales = await executor.GetProjectId(new ProjectName("SALES"), CancellationToken.None);
            await executor.DisposeAsync();

            Assert.Equal(new[] { (ProjectA, "Default"), (ProjectB, "Sales") }, projects.Select(p => (p.Id.Value, p.Name.Value)));
            Assert.Equal(ProjectB, sales.OrThrow(new Exception("not found")).Value);
            var signIn = server.Requests.First();
            Assert.Contains("name=\"admin\"", signIn.Body);
            Assert.Contains("contentUrl=\"sales\"", signIn.Body);
            var pages = server.Requests.Where(r => r.Path.EndsWith("/projects")).ToList();
            // Four page requests are expected because FetchProjects and GetProjectId each read
            // both pages; the lookup does not reuse the earlier listing.
            Assert.Equal(4, pages.Count);
            Assert.All(pages, page => Assert.Equal("tok-1", page.Headers["x-tableau-auth"]));
            // DisposeAsync signs out with the token still attached, and that is the last request.
            Assert.Equal("tok-1", server.Requests.Last().Headers["x-tableau-auth"]);
            Assert.Equal("/api/2.3/auth/signout", server.Requests.Last().Path);
        }

        [Fact]
        public async Task A_rejected_sign_in_is_reported_as_invalid_credentials()
        {
            using var server = SignInServer();
            // A 401 from sign-in must surface from Create as UsernamePasswordSiteInvalid.
            await Assert.ThrowsAsync<UsernamePasswordSiteInvalid>(() => new TableauCommandExecutorFactory().Create(Connection(server, "wrong"), CancellationToken.None));
        }

        [Fact]
        public async Task A_data_source_is_published_with_its_file_and_the_warehouse_credentials()
        {
            using var server = SignInServer();
            // The reply reuses the ProjectB guid as the new data source id. pushed.Id is expected
            // to come from the id attribute and RepositoryId from contentUrl.
            server.On("POST", Sites + "/datasources", $"<tsResponse {Ns}><datasource id='{ProjectB}' contentUrl='Sales_0' name='Sales' /></tsResponse>");
            var tds = Encoding.UTF8.GetBytes(DocumentTests.Tds);

            var executor = await new TableauCommandExecutorFactory().Create(Connection(server), CancellationToken.None);
            var pushed = await executor.PublishDataSource("Sales.tds", tds, new ProjectId(ProjectA), "reader", "pw", CancellationToken.None);

            Assert.Equal((ProjectB, "Sales_0", "Sales"), (pushed.Id, pushed.RepositoryId.Id, pushed.Name));
            var publish = server.Requests.Single(r => r.Path.EndsWith("/datasources"));
            // The publish call asks to overwrite and takes its type from the .tds file name.
            Assert.Contains("overwrite=true", publish.Query);
            Assert.Contains("datasourceType=tds", publish.Query);
            Assert.StartsWith("multipart/mixed; boundary=", publish.ContentType);
            Assert.Contains("<datasource name=\"Sales\">", publish.Body);
            // The user name and password passed to PublishDataSource are expected in the request
            // payload with embed set to true.
            Assert.Contains("<connectionCredentials name=\"reader\" password=\"pw\" embed=\"true\" />", publish.Body);
            Assert.Contains($"<project id=\"{ProjectA}\" />", publish.Body);
            Assert.Contains("filename=\"Sales.tds\"", publish.Body);
            // The file part carries the fixture bytes unchanged, single-quoted attributes
            // included.
            Assert.Contains("<named-connection caption='old-server' name='sqlserver.1'>", publish.Body);
        }

        [Fact]
        public async Task Workbook_publishing_is_tried_three_times_a_second_apart_before_the_error_is_passed_on()
        {
            using var server = SignInServer();
            var attempts = 0;
            // Pre-increment means calls 1 and 2 get a 500 and call 3 succeeds, so one publish with
            // two retries ends with attempts at 3.
            server.On("POST", Sites + "/workbooks", _ => ++attempts < 3
                ? new LocalServer.Reply { Status = 500, Body = $"<tsResponse {Ns}><error code='500000'><summary>Busy</summary><detail>Server busy</detail></error></tsResponse>" }
                : new LocalServer.Reply { Body = $"<tsResponse {Ns}><workbook id='{ProjectB}' contentUrl='Sales' name='Sales' /></tsResponse>" });
            var executor = await new TableauCommandExecutorFactory().Create(Connection(server), CancellationToken.None);

            var pushed = await executor.PublishWorkbook("Sales", "<workbook />", new ProjectId(ProjectA), CancellationToken.None);
            Assert.Equal(("Sales", 3), (pushed.RepositoryId.Id, attempts));
            Assert.Contains("workbookType=twb", server.Requests.Last().Query);

            // Starting at -10, the three tries move attempts to -9, -8 and -7, all below 3, so
            // every try fails and the last error's detail text is raised.
            attempts = -10;
            var error = await Assert.ThrowsAnyAsync<Exception>(() => executor.PublishWorkbook("Sales", "<workbook />", new ProjectId(ProjectA), CancellationToken.None));
            Assert.Equal(("Server busy", -7), (error.Message, attempts));
        }

        /// <summary>The portal API: key, login checking the decrypted password, site switch, data source lookup and refresh.</summary>
        private static void PortalRoutes(LocalServer server, RSACryptoServiceProvider rsa)
        {
            // Only the public half is exported; the private key stays in rsa for the login
            // handler.
            var key = rsa.ExportParameters(false);
            // Hex and Bytes convert between bytes and lowercase hex, the form in which both key
            // parts and the encrypted password travel.
            string Hex(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("x2")));
            byte[] Bytes(string hex) => Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
            // The key is sent as hex modulus n and exponent e under key id key-1, which login must
            // echo back.
            server.On("POST", "/vizportal/api/web/v1/generatePublicKey", _ => new LocalServer.Reply
            {
                ContentType = "application/json",
                Body = "{\"result\":{\"keyId\":\"key-1\",\"key\":{\"n\":\"" + Hex(key.Modulus) + "\",\"e\":\"" + Hex(key.Exponent) + "\"}}}"
            });
            server.On("POST", "/vizportal/api/web/v1/login", request =>
            {
                // Cuts encryptedPassword out of the JSON body by splitting on text. Hex holds no
                // quote, so the next quote ends the value.
                var encrypted = request.Body.Split(new[] { "\"encryptedPassword\":\"" }, StringSplitOptions.None)[1].Split('"')[0];
                // Passing false selects PKCS#1 v1.5 padding, so the client must encrypt with the
                // same padding.
                var password = Encoding.UTF8.GetString(rsa.Decrypt(Bytes(encrypted), false));
                // Success sets the XSRF-TOKEN cookie that later calls must echo in the
                // X-XSRF-TOKEN header. Failure returns 401 with error code 16.
                return password == "secret" && request.Body.Contains("\"keyId\":\"key-1\"")
                    ? new LocalServer.Reply { ContentType = "application/json", Body = "{\"result\":{}}", Cookie = new Cookie("XSRF-TOKEN", "xsrf-1") }
                    : new LocalServer.Reply { Status = 401, ContentType = "application/json", Body = "{\"result\":{\"errors\":[{\"code\":16}]}}" };
            });
            server.On("POST", "/vizportal/api/web/v1/switchSite", "{\"result\":{}}");
            // Always answers with one data source, id 42, whatever filter the request carries.
            server.On("POST", "/vizportal/api/web/v1/getDatasources", "{\"result\":{\"datasources\":[{\"id\":42,\"name\":\"Sales\",\"repositoryUrl\":\"Sales_0\",\"hasIncrementalExtract\":true}]}}");
            server.On("POST", "/vizportal/api/web/v1/runExtractRefreshesOnDatasources", "{\"result\":{}}");

        }

        [Fact]
        public async Task The_portal_login_sends_the_password_encrypted_with_the_servers_key_then_refreshes_by_repository_id()
        {
            using var server = new LocalServer();
            using var rsa = new RSACryptoServiceProvider(1024);
            PortalRoutes(server, rsa);

            // Login is an F# async started as a Task, and it is expected to end with the
            // switchSite call.
            await FSharpAsync.StartAsTask(new VizportalCommandExecutor(Connection(server)).Login(), null, null);
            var switchSite = server.Requests.Last();
            Assert.Equal(("/vizportal/api/web/v1/switchSite", "xsrf-1"), (switchSite.Path, switchSite.Headers["X-XSRF-TOKEN"]));
            Assert.Contains("\"urlName\":\"sales\"", switchSite.Body);

            var cookies = new CookieContainer();
            // The module functions share state only through the CookieContainer, which carries the
            // XSRF cookie from login into the later calls.
            await FSharpAsync.StartAsTask(Vizportal.Auth.login(cookies, Connection(server)), null, null);
            var datasource = await FSharpAsync.StartAsTask(DatasourceModule.datasourceByRepo(cookies, Connection(server), new RepositoryId("Sales_0")), null, null);
            Assert.Equal((42, "Sales_0", true), (datasource.Value.id, datasource.Value.repositoryUrl, datasource.Value.hasIncrementalExtract));
            // The lookup sends the repository id as a filter value.
            Assert.Contains("\"value\":\"Sales_0\"", server.Requests.Last().Body);
            await FSharpAsync.StartAsTask(DatasourceModule.refreshDatasource(cookies, Connection(server), 42, RefreshType.Incremental), null, null);
            var refresh = server.Requests.Last();
            Assert.Equal("xsrf-1", refresh.Headers["X-XSRF-TOKEN"]);
            // RefreshType.Incremental maps to IncrementExtract, and the numeric id is sent as a
            // string.
            Assert.Contains("\"ids\":[\"42\"],\"type\":\"IncrementExtract\"", refresh.Body);

            // A wrong password decrypts to a mismatch, gets the 401, and is expected as
            // UsernamePasswordSiteInvalid.
            await Assert.ThrowsAsync<UsernamePasswordSiteInvalid>(() => FSharpAsync.StartAsTask(Vizportal.Auth.login(new CookieContainer(), Connection(server, "wrong")), null, null));
        }
        [Fact]
        public async Task A_data_source_refresh_is_started_on_the_portal_and_waited_for_until_its_job_completes()
        {
            using var server = SignInServer();
            using var rsa = new RSACryptoServiceProvider(1024);
            PortalRoutes(server, rsa);
            var datasourceId = Guid.NewGuid();
            var (initialJob, otherJob, refreshJob) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
            // REST lookup of the data source by guid, giving the repository id Sales_0 that the
            // portal lookup uses.
            server.On("GET", Sites + "/datasources/" + datasourceId, $"<tsResponse {Ns}><datasource id='{datasourceId}' contentUrl='Sales_0' name='Sales' /></tsResponse>");
            // Builds one jobs page of in-progress RefreshExtract jobs with the given ids and
            // createdAt values.
            string Jobs(params (Guid Id, string CreatedAt)[] jobs) =>
                $"<tsResponse {Ns}><pagination pageNumber='1' pageSize='1000' totalAvailable='{jobs.Length}' /><backgroundJobs>"
                + string.Concat(jobs.Select(j => $"<backgroundJob id='{j.Id}' status='InProgress' createdAt='{j.CreatedAt}' jobType='RefreshExtract' />"))
                + "</backgroundJobs></tsResponse>";
            var jobsSite = "/api/3.1/sites/" + SiteGuid + "/jobs";
            // An unfiltered query returns only initialJob, the newest job before the refresh. A
            // filtered query returns the refresh job and an unrelated one, newest first.
            server.On("GET", jobsSite, request => new LocalServer.Reply
            {
                Body = request.Query.Contains("filter=")
                    ? Jobs((refreshJob, "2024-05-01T10:00:07Z"), (otherJob, "2024-05-01T10:00:05Z"))
                    : Jobs((initialJob, "2024-05-01T10:00:00Z"))
            });
            string Job(Guid id, Guid datasource, int progress) =>
                $"<tsResponse {Ns}><job id='{id}' mode='Asynchronous' type='RefreshExtract' progress='{progress}'><extractRefreshJob><datasource id='{datasource}' name='x' /></extractRefreshJob></job></tsResponse>";
            // otherJob reports a different data source, so the refresher must not settle on it
            // even though it is complete.
            server.On("GET", jobsSite + "/" + otherJob, Job(otherJob, Guid.NewGuid(), 100));
            var polls = 0;
            // The refresh job reports 50 on the first two polls and 100 on the third, so waiting
            // must poll exactly three times.
            server.On("GET", jobsSite + "/" + refreshJob, _ => new LocalServer.Reply { Body = Job(refreshJob, datasourceId, ++polls < 3 ? 50 : 100) });

            await new TableauDatasourceRefresher(Serilog.Core.Logger.None)
                .RefreshDatasource(Connection(server), datasourceId, RefreshType.Incremental, CancellationToken.None);

            Assert.Contains("\"ids\":[\"42\"],\"type\":\"IncrementExtract\"", server.Requests.Single(r => r.Path.EndsWith("runExtractRefreshesOnDatasources")).Body);
            var since = server.Requests.Last(r => r.Path == jobsSite);
            // The job search asks only for jobs created after initialJob. Replacing : with %3A
            // accepts the query whether or not the client encoded the colons.
            Assert.Contains("filter=createdAt%3Agt%3A2024-05-01T10%3A00%3A00Z", since.Query.Replace(":", "%3A"));
            Assert.Contains("sort=createdAt%3Adesc", since.Query.Replace(":", "%3A"));
            Assert.Equal(3, polls);
            // initialJob predates the refresh and is never polled.
            Assert.DoesNotContain(server.Requests, r => r.Path.EndsWith(initialJob.ToString()));

            // An unknown guid has no route, so the REST lookup gets a 404, which is expected as
            // TableauDatasourceNotFoundException.
            await Assert.ThrowsAsync<TableauDatasourceNotFoundException>(() => new TableauDatasourceRefresher(Serilog.Core.Logger.None)
                .RefreshDatasource(Connection(server), Guid.NewGuid(), RefreshType.Full, CancellationToken.None));
        }
    }
}
