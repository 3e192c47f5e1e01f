// Stand-in for SlackNet's ISlackApiClient (SlackNet is not served): the members 028's wrapper implements.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SlackNet.WebApi;

namespace SlackNet
{
    public interface ISlackApiClient
    {
        Task Get(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken);
        Task<T> Get<T>(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken) where T : class;
        Task Post(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken);
        Task<T> Post<T>(string apiMethod, Dictionary<string, object> args, CancellationToken cancellationToken) where T : class;
        Task Post(string apiMethod, Dictionary<string, object> args, HttpContent content, CancellationToken cancellationToken);
        Task<T> Post<T>(string apiMethod, Dictionary<string, object> args, HttpContent content, CancellationToken cancellationToken) where T : class;
        Task Respond(string responseUrl, IReadOnlyMessage message, CancellationToken cancellationToken);
        Task PostToWebhook(string webhookUrl, Message message, CancellationToken cancellationToken = default);
        ISlackApiClient WithAccessToken(string accessToken);

        IApiApi Api { get; }
        IAppsConnectionsApi AppsConnectionsApi { get; }
        IAppsEventAuthorizationsApi AppsEventAuthorizations { get; }
        IAssistantSearchApi AssistantSearch { get; }
        IAssistantThreadsApi AssistantThreads { get; }
        IAuthApi Auth { get; }
        IBookmarksApi Bookmarks { get; }
        IBotsApi Bots { get; }
        ICallParticipantsApi CallParticipants { get; }
        ICallsApi Calls { get; }
        ICanvasesApi Canvases { get; }
        IChatApi Chat { get; }
        IConversationsApi Conversations { get; }
        IDialogApi Dialog { get; }
        IDndApi Dnd { get; }
        IEmojiApi Emoji { get; }
        IExternalTeamsApi ExternalTeams { get; }
        IFileCommentsApi FileComments { get; }
        IFilesApi Files { get; }
        IListItemsApi ListItems { get; }
        IMigrationApi Migration { get; }
        IOAuthApi OAuth { get; }
        IOAuthV2Api OAuthV2 { get; }
        IOpenIdApi OpenIdApi { get; }
        IPinsApi Pins { get; }
        IReactionsApi Reactions { get; }
        IRemindersApi Reminders { get; }
        IRemoteFilesApi RemoteFiles { get; }
        IRtmApi Rtm { get; }
        IScheduledMessagesApi ScheduledMessages { get; }
        ISearchApi Search { get; }
        ITeamApi Team { get; }
        ITeamBillingApi TeamBilling { get; }
        ITeamPreferencesApi TeamPreferences { get; }
        ITeamProfileApi TeamProfile { get; }
        IUserGroupsApi UserGroups { get; }
        IUserGroupUsersApi UserGroupUsers { get; }
        IUsersApi Users { get; }
        IUserProfileApi UserProfile { get; }
        IViewsApi Views { get; }
    }
}
