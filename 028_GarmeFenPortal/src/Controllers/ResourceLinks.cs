/*
 * Bundles a resource's designer and viewer URLs, embedding flag and permalinks for TypeScript.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[UsedInTypeScript]
public record ResourceLinks(
    string DesignerUrl,
    string ViewerUrl,
    bool EmbeddingEnabled,
    IEnumerable<PermalinkInfo> Permalinks);
