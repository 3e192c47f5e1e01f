/*
 * Numbered kinds of download failure; Default is zero, so an unset value reads as Default.
 */
using Pelvazo.Attributes;
using System.Diagnostics.CodeAnalysis;

namespace Pelvazo.Web.Core
{
    [JavaScriptEnum("Pelvazo")]
    public enum DownloadFailureKind
    {
        Default = 0,
        ExportCellLimitExceeded = 1
    }
}
