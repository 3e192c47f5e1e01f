/*
 * Presents a Slack Web API client, built from the configured API key, as the shared
 * ISlackApiClient. Every member forwards straight to that one inner client without changing
 * arguments or results. Callers therefore get the library client's behaviour, while the container
 * controls how many instances exist.
 */
namespace GarmeFen.Portal.Modules
{
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Settings.New;
    using SlackNet;
    using SlackNet.WebApi;

    [SingleInstance(As = [typeof(ISlackApiClient)])]
    public class SlackApiClientWrapper : ISlackApiClient
    {
        private readonly SlackApiClient _client;

        public SlackApiClientWrapper(SlackApiKey apiKey)
        {
            // The explicit cast uses a conversion that SlackApiKey defines to produce the token
            // string. The inner client is created once here and never replaced.
            _client = new SlackApiClient((string)apiKey);
        }

        /// <summary>
        /// The non-generic Get and Post overloads return a Task with no result. The generic
        /// overloads yield a T, which the constraint limits to reference types.
        /// </summary>
        public Task Get(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken) => _client.Get(apiMethod, args, cancellationToken);

        public Task<T> Get<T>(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken) where T : class => _client.Get<T>(apiMethod, args, cancellationToken);

        public Task Post(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken) => _client.Post(apiMethod, args, cancellationToken);

        public Task<T> Post<T>(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken) where T : class => _client.Post<T>(apiMethod, args, cancellationToken);

        /// <summary>
        /// These two overloads also send the given HttpContent along with the arguments.
        /// </summary>
        public Task Post(string apiMethod, Dictionary<string, object> args, HttpContent content, CancellationToken cancellationToken) => _client.Post(apiMethod, args, content, cancellationToken);

        public Task<T> Post<T>(string apiMethod, Dictionary<string, object> args, HttpContent content, CancellationToken cancellationToken) where T : class => _client.Post<T>(apiMethod, args, content, cancellationToken);

        /// <summary>
        /// Respond sends the message to the given response URL instead of naming an API method.
        /// </summary>
        public Task Respond(string responseUrl, IReadOnlyMessage message, CancellationToken cancellationToken) => _client.Respond(responseUrl, message, cancellationToken);
        
        /// <summary>
        /// This is the only member whose cancellation token has a default, so callers may leave it
        /// out.
        /// </summary>
        public Task PostToWebhook(string webhookUrl, Message message, CancellationToken cancellationToken = default) => _client.PostToWebhook(webhookUrl, message, cancellationToken);

        /// <summary>
        /// The returned client comes from the inner client, not a new wrapper, so calls made
        /// through it do not pass through this class.
        /// </summary>
        public ISlackApiClient WithAccessToken(string accessToken) => _client.WithAccessToken(accessToken);

        /// <summary>
        /// Each API group property from here down returns the inner client's own group object, and
        /// the wrapper adds nothing between caller and client.
        /// </summary>
        public IApiApi Api => _client.Api;

        public IAppsConnectionsApi AppsConnectionsApi => _client.AppsConnectionsApi;

        public IAppsEventAuthorizationsApi AppsEventAuthorizations => _client.AppsEventAuthorizations;

        public IAssistantSearchApi AssistantSearch => _client.AssistantSearch;

        public IAssistantThreadsApi AssistantThreads => _client.AssistantThreads;

        public IAuthApi Auth => _client.Auth;

        public IBookmarksApi Bookmarks => _client.Bookmarks;

        public IBotsApi Bots => _client.Bots;

        public ICallParticipantsApi CallParticipants => _client.CallParticipants;

        public ICallsApi Calls => _client.Calls;

        public ICanvasesApi Canvases => _client.Canvases;

        public IChatApi Chat => _client.Chat;

        public IConversationsApi Conversations => _client.Conversations;

        public IDialogApi Dialog => _client.Dialog;

        public IDndApi Dnd => _client.Dnd;

        public IEmojiApi Emoji => _client.Emoji;

        public IExternalTeamsApi ExternalTeams => _client.ExternalTeams;

        public IFileCommentsApi FileComments => _client.FileComments;

        public IFilesApi Files => _client.Files;

        public IListItemsApi ListItems => _client.ListItems;

        public IMigrationApi Migration => _client.Migration;

        public IOAuthApi OAuth => _client.OAuth;

        public IOAuthV2Api OAuthV2 => _client.OAuthV2;

        public IOpenIdApi OpenIdApi => _client.OpenIdApi;

        public IPinsApi Pins => _client.Pins;

        public IReactionsApi Reactions => _client.Reactions;

        public IRemindersApi Reminders => _client.Reminders;

        public IRemoteFilesApi RemoteFiles => _client.RemoteFiles;

        public IRtmApi Rtm => _client.Rtm;

        public IScheduledMessagesApi ScheduledMessages => _client.ScheduledMessages;

        public ISearchApi Search => _client.Search;

        public ITeamApi Team => _client.Team;

        public ITeamBillingApi TeamBilling => _client.TeamBilling;

        public ITeamPreferencesApi TeamPreferences => _client.TeamPreferences;

        public ITeamProfileApi TeamProfile => _client.TeamProfile;

        public IUserGroupsApi UserGroups => _client.UserGroups;

        public IUserGroupUsersApi UserGroupUsers => _client.UserGroupUsers;

        public IUsersApi Users => _client.Users;

        public IUserProfileApi UserProfile => _client.UserProfile;

        public IViewsApi Views => _client.Views;
    }
}
