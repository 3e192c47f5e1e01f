/*
 * Builds chat clients from the copilot configuration, which is read again on every call. The
 * configured provider kind selects which settings to use, the endpoint falls back to a default
 * only for the OpenAi kind, and all clients share one static HttpClient. Only ForChat accepts a
 * model override; the other purposes use the configured model.
 */
using System;
using System.Net.Http;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Settings;
using Microsoft.Extensions.AI;

namespace Pelvazo.Web.Core.Copilot;

/// <summary>
/// Chat clients on the configured language-model provider (the system's copilot configuration): its endpoint, key,
/// model, reasoning effort and token limit. Each call builds a new client, so a changed configuration applies to the
/// next conversation.
/// </summary>
[SingleInstance(As = [typeof(ICopilotClientProvider)])]
public class CopilotClientProvider : ICopilotClientProvider
{
    private const string OpenAiEndpoint = "https://api.openai.com/v1/";

    /// <summary>
    /// Static so that every client created reuses the same connection pool instead of opening a new
    /// HttpClient per conversation.
    /// </summary>
    private static readonly HttpClient HttpClient = new();

    private readonly ICopilotModelProvider _modelProvider;

    public CopilotClientProvider(ICopilotModelProvider modelProvider)
    {
        _modelProvider = modelProvider;
    }

    public IChatClient ForChat(string? modelOverride = null) => Create(modelOverride);

    public IChatClient ForNotificationEvaluation() => Create(null);

    public IChatClient ForSummarizing() => Create(null);

    public IChatClient ForSqlGeneration() => Create(null);

    private IChatClient Create(string? modelOverride)
    {
        var configuration = _modelProvider.ConfiguredProviders();
        // Any kind other than the three named ones uses the Generic settings, and missing settings
        // for the chosen kind throw InvalidOperationException.
        var provider = configuration.ModelProvider switch
        {
            CopilotModelProvider.OpenAi => configuration.OpenAi,
            CopilotModelProvider.Anthropic => configuration.Anthropic,
            CopilotModelProvider.Gemini => configuration.Gemini,
            _ => configuration.Generic,
        } ?? throw new InvalidOperationException($"The copilot's {configuration.ModelProvider} provider is not configured.");

        // A missing endpoint is filled with the default only for the OpenAi kind; every other kind
        // must configure its own endpoint or the call throws.
        var endpoint = provider.Endpoint
                       ?? (configuration.ModelProvider == CopilotModelProvider.OpenAi
                           ? OpenAiEndpoint
                           : throw new InvalidOperationException($"No endpoint is configured for the copilot's {configuration.ModelProvider} provider."));

        // Every provider kind is reached through the same OpenAiChatClient, and a given override
        // takes the place of the configured model.
        return new OpenAiChatClient(HttpClient, new Uri(endpoint), provider.ApiKey, modelOverride ?? provider.Model, provider.ReasoningEffort, provider.MaxTokens);
    }
}
