/*
 * Exposes client resource type info in a dictionary keyed by string.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Models;

public interface IClientResourceTypeInfoProvider
{
    Dictionary<string, ClientResourceTypeInfo> ResourceTypes { get; }
}
