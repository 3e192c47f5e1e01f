/*
 * Carries one permalink's link id, URL, creation time, creator, run-as user and option flags; as a
 * record it has value equality over all ten fields.
 */
using System;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record PermalinkInfo(string LinkId, string Url, DateTimeOffset CreatedAt, string CreatedByName, string CreatedByFullName, string RunAsId, string RunAsFullName, bool SlicersEnabled, bool ExplorationEnabled, bool CreatedByCurrentUser);
}
