/*
 * Posts Copilot notification messages and image attachments as JSON to the Notification endpoint
 * of a Teams bot host. The notification-based overload finds the bot environment from the stored
 * conversation and passes it to the general overload. The general overload reads that
 * environment's settings, builds the request, and signs it with a short-lived RSA JWT only when a
 * private key is set. A non-success HTTP status is thrown as an exception.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Cryptography;
using Pelvazo.Text;
using Pelvazo.Time;

namespace GarmeFen.Portal.Copilot.TeamsBot;

/// <summary>
/// Sends notifications to the TeamsBot host and signs notification requests with JWT when
/// credentials are configured.
/// </summary>
[SingleInstance(As = new[] { typeof(ITeamsAiNotificationSender) })]
public class TeamsAiNotificationSender : ITeamsAiNotificationSender
{
    // Clients are created per send and disposed after the request completes.
    IHttpClientFactory httpClientFactory;
    TeamsBotSettings teamsBotSettings;
    IClock clock;
    ExternalUrl externalUrl;
    // Only used to map a notification's conversation id to its bot environment.
    ITeamsConversationRepository conversations;

    /// <summary>
    /// Initializes a new instance of the <see cref="TeamsAiNotificationSender"/> class.
    /// </summary>
    public TeamsAiNotificationSender(IHttpClientFactory httpClientFactory, TeamsBotSettings teamsBotSettings, IClock clock, ExternalUrl externalUrl, ITeamsConversationRepository conversations)
    {
        this.httpClientFactory = httpClientFactory;
        this.teamsBotSettings = teamsBotSettings;
        this.clock = clock;
        this.externalUrl = externalUrl;
        this.conversations = conversations;
    }

    /// <inheritdoc/>
    public Task SendNotification(TeamsAiNotification notification, NotificationEvaluationResult result, CancellationToken cancellationToken)
    {
        // The notification stores no bot; its conversation does. An unknown conversation is Disabled, which has no bot to send to.
        TeamsBotEnvironment botEnvironment = conversations.GetByConversationId(notification.ConversationId)?.BotEnvironment ?? TeamsBotEnvironment.Disabled;
        return SendNotification(botEnvironment, notification.ConversationId, notification.UserId, result.Messages, result.ImageAttachments, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task SendNotification(TeamsBotEnvironment botEnvironment, string conversationId, string userId, IReadOnlyList<string> messages, IReadOnlyList<CopilotImageAttachment> imageAttachments, CancellationToken cancellationToken)
    {
        // The environment picks the base URL and the private key used for both routing and
        // signing.
        TeamsBotEnvironmentSettings botApp = teamsBotSettings.GetSettingsForEnvironment(botEnvironment);

        NotificationRequest request = new(conversationId, userId, messages, imageAttachments);
        // Trimming the trailing slash keeps the path single-slashed, so a base URL "host/" becomes
        // "host/Notification" rather than "host//Notification".
        HttpRequestMessage httpRequest = new(HttpMethod.Post, botApp.BaseUrl.TrimEnd('/') + "/Notification")
        {
            Content = new StringContent(JsonSerializer.Serialize(request), Encoding.UTF8, "application/json")
        };
        // With a blank or missing key the request goes out without an Authorization header.
        if (botApp.PrivateKey.IsNotEmptyOrWhiteSpace())
        {
            httpRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GenerateJwtToken(botApp, conversationId, userId));
        }

        using HttpClient httpClient = httpClientFactory.CreateClient();
        (await httpClient.SendAsync(httpRequest, cancellationToken).ConfigureAwait(false)).EnsureSuccessStatusCode();
    }

    // The token names this portal's external URL as issuer and the bot base URL as audience, and
    // it carries the user and conversation ids. It expires five minutes after the injected clock's
    // time, so each send needs a fresh token.
    string GenerateJwtToken(TeamsBotEnvironmentSettings botApp, string conversationId, string userId)
    {
        return new JwtTokenBuilder()
            .WithRsaPrivateKeyXml(botApp.PrivateKey)
            .HavingUserId(userId)
            .HavingIssuer(externalUrl.Value)
            .HavingAudience(botApp.BaseUrl)
            .HavingExpiry(TimeSpan.FromMinutes(5))
            .HavingClaims([
                new("conversationId", conversationId)
            ])
            .WithClock(clock)
            .Generate();
    }
}
