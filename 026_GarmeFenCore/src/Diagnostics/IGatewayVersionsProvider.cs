using System.Collections.Generic;

namespace GarmeFen.Core.Diagnostics;

/// <summary>
/// Returns a synchronous map from gateway machine name to gateway version.
/// </summary>
public interface IGatewayVersionsProvider
{
    /// <summary>
    /// Gets a map of key value pairs for gateway machine name -> gateway version
    /// </summary>
    IReadOnlyDictionary<string, string>  Get();
}
