/*
 * Maps a tool name to its localized display name and icon, filling a cache on demand. A miss asks
 * every provider for its functions in the given context. It keeps those whose method has
 * ToolDisplayMetadataAttribute and whose name is not cached yet, and adds them all at once.
 * Entries are keyed by name only, so the context seen on the first miss decides what is cached.
 */
using Autofac.AttributeExtensions;
using Microsoft.Extensions.AI;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using System.Globalization;
using System.Reflection;
using Pelvazo.Localization;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace Pelvazo.Web.Core.Copilot;

public interface ICopilotToolMetadataProvider
{
    string GetDisplayName(string toolName, CopilotContext context, CultureInfo culture);
    IconName GetIconName(string toolName, CopilotContext context);
}

[SingleInstance(As = [typeof(ICopilotToolMetadataProvider)])]
public class CopilotToolMetadataProvider(IEnumerable<ICopilotToolProvider> toolProviders) : ICopilotToolMetadataProvider
{
    private readonly object _writeLock = new();
    private readonly Dictionary<string, ToolMetadata> _toolMetadata = [];

    public string GetDisplayName(string toolName, CopilotContext context, CultureInfo culture)
        => GetToolMetadata(toolName, context)
            .DisplayMetadata
            .GetDisplayName(culture);

    public IconName GetIconName(string toolName, CopilotContext context)
        => GetToolMetadata(toolName, context).Icon;

    private record ToolMetadata(string Name, ToolDisplayMetadataAttribute DisplayMetadata, IconName Icon);

    private ToolMetadata GetToolMetadata(string toolName, CopilotContext context)
    {
        lock (_writeLock)
        {
            // Cache hits are read under the lock as well, since the dictionary is not safe to read
            // while another thread fills it.
            if (_toolMetadata.TryGetValue(toolName, out var toolMetadata))
                return toolMetadata;

            // Names already cached are skipped so AddRange gets only new keys; two new functions
            // sharing one name would make ToDictionary throw.
            var metadata = toolProviders.SelectMany(t => t.AIFunctionsForRequest(context))
                .Where(t => !_toolMetadata.ContainsKey(t.Name))
                .Select(t =>
                {
                    // Functions with no underlying method or no attribute are dropped, so asking
                    // for their names later throws below.
                    var attribute = t.UnderlyingMethod?.GetCustomAttribute<ToolDisplayMetadataAttribute>(false);
                    return attribute == null ? null : new ToolMetadata(t.Name, attribute, attribute.IconName);
                })
                .NotNull()
                .ToDictionary(t => t.Name);
            _toolMetadata.AddRange(metadata);
            // A name still absent after the scan throws rather than getting default metadata.
            return _toolMetadata.Get(toolName) ?? throw new KeyNotFoundException($"No metadata found for {toolName}");
        }
    }
}
