#nullable enable

using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Copilot
{
    /// <summary>
    /// Used to handle specialized identification scenarios for Copilot Tools that don't fit nicely into the output schema of the "Themes" .NET type.
    /// </summary>
    [TypeScriptEnum]
    public enum ToolCategory
    {
        /// <summary>
        /// Used for Copilot tools that require no specialization.
        /// </summary>
        Default,
        /// <summary>
        /// Used for Copilot Tools that can act as read-only (will match "IsReadOnly" attribute)
        /// </summary>
        Query,
        /// <summary>
        /// Used for Copilot Tools that alter the organization's state/data (ie. non-Query tools that are also deterministic - will match "MutatesState" OR "MutatesExternalState" attributes)
        /// </summary>
        Change,

    }
}
