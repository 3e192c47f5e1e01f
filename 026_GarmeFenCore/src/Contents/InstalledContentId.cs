using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Contents;

/// <summary>
/// Id of one installed content version.
/// </summary>
public class InstalledContentId : TypedGuid
{
    public InstalledContentId(Guid value) : base(value) { }
}
