using System;
using System.Collections.Generic;

namespace Pelvazo.Query;

/// <summary>
/// Cache entry pairing the resource's modified time, used for staleness checks, with its keyed cube
/// objects.
/// </summary>
public class QueryPartContainerProperties
{
    public DateTime ResourceLastModified { get; set; }
    public Dictionary<string, QueryCubeObjectCollection> KeyedQueryCubeObjectCollections { get; set; } =
        new();
}
