/*
 * Runs a server-side model publish and waits for it to finish, reporting progress on the console.
 * Execute checks the required settings, then opens an HttpClient that sends Windows credentials
 * and keeps cookies. It queues the task with a GET to the ModelPublish actions and falls back to
 * the SysAdmin action when the reply is not a task GUID. That choice, kept in _useAdminEndpoints,
 * also decides which status action is polled. Status requests repeat every 500 ms through chained
 * Task.Delay continuations, while the calling thread waits on _currentStatus and _pollError until
 * the task finishes or a poll fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace GarmeFen.Client
{
    public class PublishModel : ClientToolsParameters
    {
        /// <summary>
        /// Milliseconds between status requests, and also between the waiting thread's checks of
        /// the shared fields.
        /// </summary>
        private const Int32 PollInterval = 500;
        /// <summary>
        /// Becomes true only after the normal queue request fails to return a GUID; QueueProcess
        /// must run before the poll URI is built, since that URI reads this flag.
        /// </summary>
        private Boolean _useAdminEndpoints;
        /// <summary>
        /// Written by the polling chain on thread-pool threads and read by the wait loop in
        /// Execute.
        /// </summary>
        private TaskStatus _currentStatus;
        /// <summary>
        /// Volatile so the wait loop sees an error stored by a background continuation;
        /// ExceptionDispatchInfo keeps the original stack trace for the rethrow.
        /// </summary>
        private volatile ExceptionDispatchInfo _pollError;

        public override String CommandLineDescription => ClientText.PublishModel_Desc;

        [CommandLineArg(ExampleValue = "Default Organization")]
        public String OrganizationName { get; set; }

        [CommandLineArg(ExampleValue = "Public\\Model")]
        public String ResourcePath { get; set; }

        [CommandLineArg(ExampleValue = "Hourly update")]
        public String ProcessConfiguration { get; set; }

        /// <summary>
        /// True while the last parsed status is not a finished one.
        /// </summary>
        private Boolean ProcessIsRunning => !_currentStatus.IsFinished();

        public override void Execute()
        {
            if (Server.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(Server));
            }

            if (ResourcePath.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(ResourcePath));
            }

            if (OrganizationName.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(OrganizationName));
            }

            var client = AuthenticatedHttpClient();
            var taskId = QueueProcess(client);
            WriteInitialStatus();
            // The first status request runs on this thread, so its errors throw straight out of
            // Execute; later requests run in continuations and report failures only through
            // _pollError.
            UpdateStatusUntilTaskFinished(client, taskId);
            // The loop ends as soon as a finished status or a captured poll error appears, checked
            // once per interval.
            while (ProcessIsRunning && _pollError == null)
            {
                Task.Delay(PollInterval).Wait();
            }
            // Rethrows the background failure with its original stack; when no error was captured,
            // nothing happens.
            _pollError?.Throw();
        }

        private Guid QueueProcess(HttpClient authenticatedHttpClient)
        {
            // Any reply body that does not parse as a GUID counts as failure here, because
            // PerformRequest does not check the HTTP status.
            if (!Guid.TryParse(RequestQueueProcess(authenticatedHttpClient, _useAdminEndpoints), out var taskId))
            {
                // Stays true for the rest of this instance, so status polling also uses the
                // SysAdmin action.
                _useAdminEndpoints = true;
                if (!Guid.TryParse(RequestQueueProcess(authenticatedHttpClient, _useAdminEndpoints), out taskId))
                {
                    throw new HumanReadableException("Unable to start processing task.");
                }
            }

            return taskId;
        }

        private String RequestQueueProcess(HttpClient authenticatedHttpClient, Boolean useAdminEndpoints)
        {
            var parameters = CreateProcessingParameters();
            var uri = BuildRequestUri(useAdminEndpoints ? "PublishModelForSysAdmin" : "PublishModel", parameters);
            return PerformRequest(authenticatedHttpClient, uri);
        }

        /// <summary>
        /// Example: ResourcePath "Public\Model" and ProcessConfiguration "Hourly update" give two
        /// entries; an empty or whitespace-only configuration leaves only resourcePath.
        /// </summary>
        private Dictionary<String, String> CreateProcessingParameters()
        {
            var parameters = new Dictionary<String, String>();
            parameters.Add("resourcePath", ResourcePath);
            if (ProcessConfiguration.IsNotEmptyOrWhiteSpace())
            {
                parameters.Add("processConfigurationName", ProcessConfiguration);
            }
            return parameters;
        }

        private void UpdateStatusUntilTaskFinished(HttpClient authenticatedHttpClient, Guid taskId)
        {
            // The "D" format writes 32 hex digits separated by hyphens.
            var parameters = new Dictionary<String, String> { { "taskId", $"{taskId:D}" } };
            var uri = BuildRequestUri(_useAdminEndpoints ? "GetTaskStateForSysAdmin" : "GetTaskState", parameters);
            UpdateStatusUntilTaskFinished(authenticatedHttpClient, uri);
        }

        private void UpdateStatusUntilTaskFinished(HttpClient authenticatedHttpClient, Uri pollUri)
        {
            // Each call makes exactly one request; the status is printed only when it differs from
            // the last one seen.
            var result = ParseStatus(PerformRequest(authenticatedHttpClient, pollUri));
            if (_currentStatus != result)
            {
                _currentStatus = result;
                WriteCurrentStatus();
            }

            // While still running, a dot is printed and a single follow-up call is scheduled, so
            // only one request chain exists at a time.
            if (ProcessIsRunning)
            {
                Console.Write(".");
                // The continuation is never awaited; Execute's wait loop is what observes the end
                // of the chain.
                Task.Delay(PollInterval).ContinueWith(t =>
                {
                    try
                    {
                        UpdateStatusUntilTaskFinished(authenticatedHttpClient, pollUri);
                    }
                    catch (Exception ex)
                    {
                        // Capturing ends the chain, because no further continuation is scheduled,
                        // and hands the error to the waiting thread.
                        _pollError = ExceptionDispatchInfo.Capture(ex);
                    }
                });
            }
        }

        private Uri BuildRequestUri(String actionName, Dictionary<String, String> requestParameters)
        {
            try
            {
                var baseUri = new Uri(GetAbsoluteUriString(Server));
                // The "?" is added only when there are parameters, so an empty dictionary gives a
                // bare action path.
                var uriPath = OrganizationName + "/ModelPublish/" + actionName + (requestParameters.Count == 0 ? "" : "?");
                var queryStringParameters = requestParameters.Keys.Select(p => p + "=" + requestParameters[p]);
                uriPath += queryStringParameters.Join("&");
                return new Uri(baseUri, uriPath);
            }
            catch (UriFormatException ex)
            {
                throw new HumanReadableException(ClientText.PublishInvalidUri.FormatWith(Server), ex);
            }
        }

        private static String GetAbsoluteUriString(String uri)
        {
            return uri.EndsWith("/", StringComparison.OrdinalIgnoreCase) ? uri : uri + "/";
        }

        private String PerformRequest(HttpClient authenticatedHttpClient, Uri requestUri)
        {
            // Blocks on the asynchronous calls; a non-success HTTP status is not rejected here,
            // and its body is returned for the caller to parse.
            var result = authenticatedHttpClient.GetAsync(requestUri).GetAwaiter().GetResult();
            if (result?.Content == null)
            {
                throw new HumanReadableException(ClientText.PublishNoResponseFromServer.FormatWith(Server));
            }
            return result.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        private HttpClient AuthenticatedHttpClient()
        {
            // Sends the current Windows identity and keeps cookies in the handler, which every
            // later request on this client shares.
            var handler = new HttpClientHandler { UseDefaultCredentials = true, UseCookies = true };
            var client = new HttpClient(handler);
            // The five-minute limit applies to each request made with this client.
            client.Timeout = TimeSpan.FromMinutes(5);
            var uri = new Uri(new Uri(GetAbsoluteUriString(Server)), "User/WindowsChallenge");
            // The challenge response is discarded; the request is made so that any cookies it sets
            // go with later requests.
            client.GetAsync(uri).GetAwaiter().GetResult();
            return client;
        }

        private void WriteInitialStatus()
        {
            Console.WriteLine(ProcessingStartedMessage());
            WriteCurrentStatus();
        }

        private void WriteCurrentStatus()
        {
            // Starts a new line, so the progress dots that follow line up after the status name.
            Console.WriteLine();
            Console.Write(_currentStatus.ToString());
        }

        private String ProcessingStartedMessage()
        {
            // The configuration name appears in the message only when one was given.
            return ProcessConfiguration.IsNullOrEmpty() ?
                ClientText.PublishSuccess.FormatWith(ResourcePath) :
                ClientText.PublishSuccessWithConfig.FormatWith(ResourcePath, ProcessConfiguration);
        }

        private static TaskStatus ParseStatus(String statusText)
        {
            // The match ignores case; Enum.TryParse also accepts numeric text, including numbers
            // that name no member.
            if (!Enum.TryParse(statusText, true, out TaskStatus result))
            {
                throw new HumanReadableException(ClientText.PublishTaskStatusInvalid.FormatWith(statusText));
            }
            return result;
        }
    }
}
