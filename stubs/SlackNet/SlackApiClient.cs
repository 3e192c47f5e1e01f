// Stand-in for SlackNet's SlackApiClient (SlackNet is not served): the Web API called over HTTP with a bearer token.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SlackNet.WebApi;

namespace SlackNet
{
    public class SlackException : Exception
    {
        public SlackException(string error) : base($"Slack API error: {error}") { ErrorCode = error; }
        public string ErrorCode { get; }
    }

    public class SlackApiClient : ISlackApiClient
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly string _token;

        /// <summary>Where the Web API's methods are posted (appSetting "SlackNet.ApiBaseUrl").</summary>
        public static string ApiBaseUrl { get; set; } = ConfigurationManager.AppSettings["SlackNet.ApiBaseUrl"] ?? "https://slack.com/api/";

        public SlackApiClient(string token)
        {
            _token = token;
            Users = new UsersApi(this);
            Conversations = new ConversationsApi(this);
            Files = new FilesApi(this);
        }

        public ISlackApiClient WithAccessToken(string accessToken) => new SlackApiClient(accessToken);

        public Task Get(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken) => Get<object>(apiMethod, args, cancellationToken);

        public Task<T> Get<T>(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken) where T : class =>
            Send<T>(new HttpRequestMessage(HttpMethod.Get, Url(apiMethod, args)), cancellationToken);

        public Task Post(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken) => Post<object>(apiMethod, args, cancellationToken);

        public Task<T> Post<T>(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken) where T : class =>
            Send<T>(new HttpRequestMessage(HttpMethod.Post, Url(apiMethod, null))
            {
                Content = new FormUrlEncodedContent(Values(args).Select(a => new KeyValuePair<string, string>(a.Key, a.Value)))
            }, cancellationToken);

        public Task Post(string apiMethod, Dictionary<string, object> args, HttpContent content, CancellationToken cancellationToken) => Post<object>(apiMethod, args, content, cancellationToken);

        public Task<T> Post<T>(string apiMethod, Dictionary<string, object> args, HttpContent content, CancellationToken cancellationToken) where T : class =>
            Send<T>(new HttpRequestMessage(HttpMethod.Post, Url(apiMethod, args)) { Content = content }, cancellationToken);

        public Task Respond(string responseUrl, IReadOnlyMessage message, CancellationToken cancellationToken) => PostJson(responseUrl, message, cancellationToken);

        public Task PostToWebhook(string webhookUrl, Message message, CancellationToken cancellationToken = default) => PostJson(webhookUrl, message, cancellationToken);

        private static async Task PostJson(string url, object message, CancellationToken cancellationToken)
        {
            var content = new StringContent(JsonConvert.SerializeObject(message, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), Encoding.UTF8, "application/json");
            using (var response = await Http.PostAsync(url, content, cancellationToken).ConfigureAwait(false))
                response.EnsureSuccessStatusCode();
        }

        private async Task<T> Send<T>(HttpRequestMessage request, CancellationToken cancellationToken) where T : class
        {
            using (request)
            {
                if (!string.IsNullOrEmpty(_token))
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _token);
                using (var response = await Http.SendAsync(request, cancellationToken).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    var json = JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                    if (json.Value<bool?>("ok") == false)
                        throw new SlackException(json.Value<string>("error"));
                    return json.ToObject<T>();
                }
            }
        }

        private static string Url(string apiMethod, Dictionary<string, object> args)
        {
            var query = string.Join("&", Values(args).Select(a => $"{Uri.EscapeDataString(a.Key)}={Uri.EscapeDataString(a.Value)}"));
            return ApiBaseUrl.TrimEnd('/') + "/" + apiMethod + (query.Length > 0 ? "?" + query : "");
        }

        private static IEnumerable<KeyValuePair<string, string>> Values(Dictionary<string, object> args) =>
            (args ?? new Dictionary<string, object>()).Where(a => a.Value != null)
            .Select(a => new KeyValuePair<string, string>(a.Key, a.Value is string s ? s : a.Value is IEnumerable<string> list ? string.Join(",", list) : Convert.ToString(a.Value, System.Globalization.CultureInfo.InvariantCulture)));

        public IUsersApi Users { get; }
        public IConversationsApi Conversations { get; }
        public IFilesApi Files { get; }

        // Named only: nothing in this code base calls these groups.
        public IApiApi Api => throw NotInStandIn();
        /// <summary>
        /// Reading any of these groups throws NotSupportedException in this stub. SlackNet's own
        /// client returns a working API object for each group; here only Users, Conversations and
        /// Files are backed.
        /// </summary>
        public IAppsConnectionsApi AppsConnectionsApi => throw NotInStandIn();
        public IAppsEventAuthorizationsApi AppsEventAuthorizations => throw NotInStandIn();
        public IAssistantSearchApi AssistantSearch => throw NotInStandIn();
        public IAssistantThreadsApi AssistantThreads => throw NotInStandIn();
        public IAuthApi Auth => throw NotInStandIn();
        public IBookmarksApi Bookmarks => throw NotInStandIn();
        public IBotsApi Bots => throw NotInStandIn();
        public ICallParticipantsApi CallParticipants => throw NotInStandIn();
        public ICallsApi Calls => throw NotInStandIn();
        public ICanvasesApi Canvases => throw NotInStandIn();
        public IChatApi Chat => throw NotInStandIn();
        public IDialogApi Dialog => throw NotInStandIn();
        public IDndApi Dnd => throw NotInStandIn();
        public IEmojiApi Emoji => throw NotInStandIn();
        public IExternalTeamsApi ExternalTeams => throw NotInStandIn();
        public IFileCommentsApi FileComments => throw NotInStandIn();
        public IListItemsApi ListItems => throw NotInStandIn();
        public IMigrationApi Migration => throw NotInStandIn();
        public IOAuthApi OAuth => throw NotInStandIn();
        public IOAuthV2Api OAuthV2 => throw NotInStandIn();
        public IOpenIdApi OpenIdApi => throw NotInStandIn();
        public IPinsApi Pins => throw NotInStandIn();
        public IReactionsApi Reactions => throw NotInStandIn();
        public IRemindersApi Reminders => throw NotInStandIn();
        public IRemoteFilesApi RemoteFiles => throw NotInStandIn();
        public IRtmApi Rtm => throw NotInStandIn();
        public IScheduledMessagesApi ScheduledMessages => throw NotInStandIn();
        public ISearchApi Search => throw NotInStandIn();
        public ITeamApi Team => throw NotInStandIn();
        public ITeamBillingApi TeamBilling => throw NotInStandIn();
        public ITeamPreferencesApi TeamPreferences => throw NotInStandIn();
        public ITeamProfileApi TeamProfile => throw NotInStandIn();
        public IUserGroupsApi UserGroups => throw NotInStandIn();
        public IUserGroupUsersApi UserGroupUsers => throw NotInStandIn();
        public IUserProfileApi UserProfile => throw NotInStandIn();
        public IViewsApi Views => throw NotInStandIn();

        private static Exception NotInStandIn() => new NotSupportedException("This Slack API group is not in the SlackNet stand-in.");
    }
}
