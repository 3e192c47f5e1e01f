/*
 * Identifies a query part by its Guid and carries its caption text.
 */
using System;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record QueryPartReference(Guid ReferencedQueryPartId, string ReferencedQueryPartCaption);
}
