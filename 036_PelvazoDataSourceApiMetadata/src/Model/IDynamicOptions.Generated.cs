/*
 * Describes dynamic options by key. It lists dependency keys and cache keys and flags whether a
 * connection or OAuth is used.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDynamicOptions
    {
        IReadOnlyList<string> DependencyKeys { get; }
        IReadOnlyList<string> CacheKeys { get; }
        string Key { get; }
        bool UsesConnection { get; }
        bool UsesOAuth { get; }
    }
}
