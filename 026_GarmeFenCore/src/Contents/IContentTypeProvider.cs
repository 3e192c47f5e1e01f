/*
 * Maps a content type name string to its runtime Type.
 */
using System;

namespace GarmeFen.Core.Contents;

public interface IContentTypeProvider
{
    Type GetContentType(string typeName);
}
