using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Contents;

/// <summary>
/// Id of a blob in the blob store.
/// </summary>
public class BlobId : TypedGuid
{
    public BlobId(Guid value) : base(value) { }
}
