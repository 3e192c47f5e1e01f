using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ThemeComponentHelper = GarmeFen.Resources.Themes.ThemeComponents.Helper;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Summarises a resource's own theme: one row per component it sets, in key order, labelled as the
/// theme editor labels it; colour components show as a colour, any other as its value.
/// </summary>
public class ThemeSummaryBuilder
{
    public IEnumerable<PropertyRowNode> Build(Theme theme)
    {
        return theme.Components
            .OrderBy(c => c.Key, StringComparer.Ordinal)
            .Select(c => new PropertyRowNode(ThemeComponentHelper.GetNamespaceLabel(c.Key), ComponentValue(c.Key, c.Value)));
    }

    private static ISummaryNode ComponentValue(string key, string value)
    {
        var isColor = ThemeComponentHelper.KeyDictionary.TryGetValue(key, out var component)
                      && ThemeComponentHelper.GetComponentType(component) is ComponentType.Color or ComponentType.BuiltinColor;
        return isColor ? new ColorNode(value, value) : new ValueNode(value);
    }
}
