/*
 * Describes a failure by a DownloadFailureKind and a text message, both exposed as read-only
 * properties.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using Pelvazo.Web.Core.Controllers;

namespace Pelvazo.Web.Core
{
    [UsedInTypeScript]
    public interface IFailureDetails
    {
        DownloadFailureKind Kind    { get; }
        string              Message { get; }
    }
}
