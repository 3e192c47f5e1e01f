/*
 * Copies the UsesMultipleTokens flag from interactive OAuth options at construction, so later
 * changes to the options are not seen.
 */
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource;

[UsedInTypeScript]
public class InteractiveOAuthOptionsViewModel(IInteractiveOAuthOptions interactiveOAuthOptions)
{
    public bool UsesMultipleTokens { get; } = interactiveOAuthOptions.UsesMultipleTokens;
}
