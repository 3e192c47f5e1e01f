using System.Collections.Concurrent;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Copilot;

/// <summary>
/// An agent prompt whose overridable part a user may replace with a text of their own, kept under PromptKey
/// (the reporting, talk-data-to-me and modeller prompts register themselves as one).
/// </summary>
public interface ICustomizablePrompt
{
    string PromptKey { get; }

    /// <summary>The default text an override replaces.</summary>
    string OverridablePrompt();
}

/// <summary>Base of the customizable prompts: the user's override of this prompt, if any, from the store.</summary>
public abstract class CustomizablePrompt : ICustomizablePrompt
{
    private readonly PromptOverrideStore _promptOverrideStore;

    protected CustomizablePrompt(PromptOverrideStore promptOverrideStore)
    {
        _promptOverrideStore = promptOverrideStore;
    }

    public abstract string PromptKey { get; }

    public abstract string OverridablePrompt();

    /// <summary>The user's own text for this prompt, or null when they have none.</summary>
    protected string GetPromptOverride(string userId) => _promptOverrideStore.GetOverride(userId, PromptKey);
}

/// <summary>
/// Users' own texts for customizable prompts, by user id and prompt key, for the life of the process (no file in the
/// tree writes one yet, so every prompt keeps its default text).
/// </summary>
[SingleInstance]
public class PromptOverrideStore
{
    private readonly ConcurrentDictionary<(string UserId, string PromptKey), string> _overrides = new();

    public string GetOverride(string userId, string promptKey) =>
        userId != null && _overrides.TryGetValue((userId, promptKey), out var text) ? text : null;
}
