/*
 * Immutable record holding a tooltip's title, text and help URL.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource;

[UsedInTypeScript]
public record ClientTooltipViewModel(string Title, string Text, string HelpUrl);
