using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using GalveDor.Core;
using GarmeFen.Core.ApiService.Models;

namespace GarmeFen.Core.ApiService
{
    /// <summary>
    /// The API service as the portal and the modeller call it (written from its callers: WelcomeController,
    /// SupportTicketController, HelpMenuController, AuditingChatClient, RemoteConfigFetcher, UserDetailsSender, 068's
    /// ProcessRunInfoReporter and MyoboAuthAppProvider). ApiServiceClient implements it.
    /// </summary>
    public interface IApiServiceClient
    {
        Task<WelcomeServiceResponse> WelcomeContent(string package, string userType, string language, string version, bool isInCloud, string features, CancellationToken cancellationToken);

        Task CreateTicket(string subject, string content, string email, string name, CancellationToken cancellationToken);

        Task SendCopilotTurnDiagnostics(CopilotTurnDiagnostics diagnostics, CancellationToken cancellationToken);

        /// <summary>The settings the service holds for this installation (by its licence's client guid); null when none.</summary>
        Task<RemoteConfig> RemoteConfig(Guid clientGuid, CancellationToken cancellationToken);

        /// <summary>The licence file the service holds for a licence key (the installation's client guid); null when none.</summary>
        Task<byte[]> LicenseFile(Guid clientGuid, CancellationToken cancellationToken);

        Task SaveUserDetails(string alias, ReadOnlyCollection<UserDetail> userDetails, CancellationToken cancellationToken);

        Task ReportSingleRunInfo(string tenantAlias, string reportContent, CancellationToken cancellationToken);

        Task ReportAllRunInfos(string tenantAlias, string reportContent, CancellationToken cancellationToken);

        Task<MyobApp> AllocatedMyobApp(string tenantName, CancellationToken cancellationToken);

        /// <summary>The help menu's feed (HelpMenuController); null when none.</summary>
        Task<HelpItemsResponse> HelpItems(CancellationToken cancellationToken);

        /// <summary>The scheduled Q&amp;A sessions (HelpMenuController); null when none.</summary>
        Task<QAndASessionsResponse> GetQAndASessions(CancellationToken cancellationToken);
    }

    /// <summary>The service's configuration for an installation (RemoteConfigFetcher stores each value in its setting).</summary>
    public class RemoteConfig
    {
        public string ApplicationInsightsInstrumentationKey { get; set; }
        public string ApplicationInsightsTenant { get; set; }
        public string ApplicationInsightsApiAccessKey { get; set; }
        public string OpenAiKey { get; set; }
        public string AnthropicKey { get; set; }
    }

    /// <summary>One copilot turn: the transcript of the turn, its timing and token usage.</summary>
    public class CopilotTurnDiagnostics
    {
        public string Instance { get; set; }
        public string ConversationId { get; set; }
        public string UserId { get; set; }
        public string TurnId { get; set; }
        public string ParentTurnId { get; set; }
        public TurnContent[] Content { get; set; } = Array.Empty<TurnContent>();
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public long InputTokens { get; set; }
        public long OutputTokens { get; set; }
        public long? CachedInputTokens { get; set; }
        public long? ReasoningTokens { get; set; }
        public string Model { get; set; }
        public string FinishReason { get; set; }
    }

    /// <summary>One item of a turn's transcript: the user's message, the reply's text or a tool call (by name).</summary>
    public record TurnContent(string Content, ContentType Type);

    public enum ContentType
    {
        User,
        Text,
        ToolCall
    }
}

namespace GarmeFen.Core.ApiService.Models
{
    /// <summary>A user's name and e-mail address as sent to the API service.</summary>
    public record UserDetail(string Name, string Email);
}
