/*
 * Turns a tool name into localized display text. On a cache miss it collects the AI functions that
 * each registered tool provider offers for the request and reads the display-name attribute on
 * each function's method. The results go into one dictionary that lives as long as the single
 * shared instance. Every read and write of that dictionary happens under one lock. A name that has
 * no attribute throws.
 */
using Autofac.AttributeExtensions;
using Microsoft.Extensions.AI;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Reflection;

namespace Pelvazo.Web.Core.Copilot;

[SingleInstance(As = [typeof(ICopilotToolDisplayNameProvider)])]
public class CopilotToolDisplayNameProvider : ICopilotToolDisplayNameProvider
{
    private readonly IEnumerable<ICopilotToolProvider> toolProviders;
    private readonly object _writeLock;
    /// <summary>
    /// Stores the attribute itself rather than the text, so one entry serves every culture.
    /// </summary>
    private readonly Dictionary<string, ToolDisplayNameAttribute> _toolDisplayNames;

    public CopilotToolDisplayNameProvider(IEnumerable<ICopilotToolProvider> toolProviders)
    {
        this.toolProviders = toolProviders;
        _writeLock = new();
        _toolDisplayNames = [];
    }

    public string GetDisplayName(string toolName, CopilotContext context, CultureInfo culture)
    {
        lock (_writeLock)
        {
            // Cache hits are read inside the lock too, since the dictionary is not safe to read
            // while another caller fills it.
            if (_toolDisplayNames.TryGetValue(toolName, out var displayName))
                return displayName.GetDisplayName(culture);

            // Only names that are not yet cached are added. Functions with no underlying method or
            // no attribute are dropped, so they are rescanned on each later request. If two
            // providers return the same new name, ToDictionary throws.
            var toolDisplayNames = toolProviders.SelectMany(t => t.AIFunctionsForRequest(context))
                                                .Where(t => !_toolDisplayNames.ContainsKey(t.Name))
                                                .Select(t =>
                                                {
                                                    var displayNameAttribute = t.UnderlyingMethod?.GetCustomAttribute<ToolDisplayNameAttribute>(false);

                                                    if (displayNameAttribute == null)
                                                        return null;

                                                    return new ToolMetadata(t.Name, displayNameAttribute);
                                                })
                                                .NotNull()
                                                .ToDictionary(t => t.Name, t => t.DisplayName);
            _toolDisplayNames.AddRange(toolDisplayNames);

            // Reached when the name was not cached or found by the scan.
            string name = _toolDisplayNames.Get(toolName)?.GetDisplayName(culture) ?? throw new KeyNotFoundException("No display name found for " + toolName);

            return name;
        }
    }

    private record ToolMetadata(string Name, ToolDisplayNameAttribute DisplayName);
}
