// Stand-in for SlackNet's Web API groups and types (SlackNet is not served): what 028's callers use.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SlackNet
{
    /// <summary>
    /// SlackNet's User has many more fields, such as profile, flags and time zone. This stub maps
    /// only id and name, so the rest of Slack's JSON for a user is dropped.
    /// </summary>
    public class User
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
    }
}

namespace SlackNet.WebApi
{
    public interface IReadOnlyMessage
    {
        string Text { get; }
    }

    /// <summary>
    /// SlackNet's Message also has blocks, attachments, thread and formatting options. This stub
    /// serializes only channel and text, so a caller cannot set anything else.
    /// </summary>
    public class Message : IReadOnlyMessage
    {
        [JsonProperty("channel")] public string Channel { get; set; }
        [JsonProperty("text")] public string Text { get; set; }
    }

    /// <summary>
    /// Slack sends the next-page cursor of users.list in the response metadata, and SlackNet's
    /// response keeps it. This stub keeps only the members, so a caller gets no cursor to page past
    /// the first response.
    /// </summary>
    public class UserListResponse
    {
        [JsonProperty("members")] public IList<User> Members { get; set; } = new List<User>();
    }

    public class FileUpload
    {
        public FileUpload(string fileName, byte[] content)
        {
            FileName = fileName;
            Content = content;
        }

        public string FileName { get; }
        public byte[] Content { get; }
        public string Title { get; set; }
    }

    public interface IUsersApi
    {
        Task<UserListResponse> List(string cursor = null, int limit = 0, CancellationToken cancellationToken = default);
    }

    public interface IConversationsApi
    {
        /// <summary>Opens (or resumes) a direct message with the users; returns the conversation's channel id.</summary>
        Task<string> Open(IEnumerable<string> userIds, CancellationToken cancellationToken = default);
    }

    public interface IFilesApi
    {
        /// <summary>Uploads a file (Slack's external upload: get an upload URL, send the bytes, complete it into the channel).</summary>
        Task Upload(FileUpload file, string channelId = null, string threadTs = null, string comment = null, CancellationToken cancellationToken = default);
    }

    internal class UsersApi(ISlackApiClient client) : IUsersApi
    {
        public Task<UserListResponse> List(string cursor = null, int limit = 0, CancellationToken cancellationToken = default) =>
            client.Get<UserListResponse>("users.list", new Dictionary<string, object> { ["cursor"] = cursor, ["limit"] = limit == 0 ? null : limit }, cancellationToken);
    }

    internal class ConversationsApi(ISlackApiClient client) : IConversationsApi
    {
        public async Task<string> Open(IEnumerable<string> userIds, CancellationToken cancellationToken = default)
        {
            var response = await client.Post<JObject>("conversations.open", new Dictionary<string, object> { ["users"] = userIds.ToList() }, cancellationToken).ConfigureAwait(false);
            return (string)response["channel"]?["id"];
        }
    }

    internal class FilesApi(ISlackApiClient client) : IFilesApi
    {
        public async Task Upload(FileUpload file, string channelId = null, string threadTs = null, string comment = null, CancellationToken cancellationToken = default)
        {
            var upload = await client.Get<JObject>("files.getUploadURLExternal",
                new Dictionary<string, object> { ["filename"] = file.FileName, ["length"] = file.Content.Length }, cancellationToken).ConfigureAwait(false);
            using (var http = new HttpClient())
            using (var sent = await http.PostAsync((string)upload["upload_url"], new ByteArrayContent(file.Content), cancellationToken).ConfigureAwait(false))
                sent.EnsureSuccessStatusCode();
            var files = new JArray(new JObject { ["id"] = upload["file_id"], ["title"] = file.Title ?? file.FileName });
            await client.Post<JObject>("files.completeUploadExternal", new Dictionary<string, object>
            {
                ["files"] = files.ToString(Formatting.None), ["channel_id"] = await ChannelId(channelId, cancellationToken).ConfigureAwait(false), ["thread_ts"] = threadTs, ["initial_comment"] = comment
            }, cancellationToken).ConfigureAwait(false);
        }

        // The upload completes into a channel id; a channel given by name ("#sales", "bottest") is looked up among the
        // workspace's channels, and anything not found there is passed on as given (an id, or a direct-message channel).
        private async Task<string> ChannelId(string channel, CancellationToken cancellationToken)
        {
            if (channel == null)
                return null;
            var name = channel.TrimStart('#');
            string cursor = null;
            do
            {
                var page = await client.Get<JObject>("conversations.list", new Dictionary<string, object> { ["cursor"] = cursor, ["limit"] = 1000 }, cancellationToken).ConfigureAwait(false);
                var found = page["channels"]?.FirstOrDefault(c => (string)c["name"] == name);
                if (found != null)
                    return (string)found["id"];
                cursor = (string)page["response_metadata"]?["next_cursor"];
            } while (!string.IsNullOrEmpty(cursor));
            return channel;
        }
    }

    // Named only: nothing in this code base calls these groups.
    public interface IApiApi { }
    /// <summary>
    /// These interfaces declare no methods in this stub, unlike SlackNet's, which declare the calls
    /// of each API group.
    /// </summary>
    public interface IAppsConnectionsApi { }
    public interface IAppsEventAuthorizationsApi { }
    public interface IAssistantSearchApi { }
    public interface IAssistantThreadsApi { }
    public interface IAuthApi { }
    public interface IBookmarksApi { }
    public interface IBotsApi { }
    public interface ICallParticipantsApi { }
    public interface ICallsApi { }
    public interface ICanvasesApi { }
    public interface IChatApi { }
    public interface IDialogApi { }
    public interface IDndApi { }
    public interface IEmojiApi { }
    public interface IExternalTeamsApi { }
    public interface IFileCommentsApi { }
    public interface IListItemsApi { }
    public interface IMigrationApi { }
    public interface IOAuthApi { }
    public interface IOAuthV2Api { }
    public interface IOpenIdApi { }
    public interface IPinsApi { }
    public interface IReactionsApi { }
    public interface IRemindersApi { }
    public interface IRemoteFilesApi { }
    public interface IRtmApi { }
    public interface IScheduledMessagesApi { }
    public interface ISearchApi { }
    public interface ITeamApi { }
    public interface ITeamBillingApi { }
    public interface ITeamPreferencesApi { }
    public interface ITeamProfileApi { }
    public interface IUserGroupsApi { }
    public interface IUserGroupUsersApi { }
    public interface IUserProfileApi { }
    public interface IViewsApi { }
}
