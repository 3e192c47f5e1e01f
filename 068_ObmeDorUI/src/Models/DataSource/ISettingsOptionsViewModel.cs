/*
 * Describes how setting options are obtained: dependency keys, and whether metadata or OAuth is
 * used.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public interface ISettingsOptionsViewModel
    {
        IReadOnlyList<string> DependencyKeys { get; }
        bool UsesMetadata { get; }
        bool UsesOAuth { get; }
    }
}
