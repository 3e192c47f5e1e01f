/*
 * Lists major-only API versions between two bounds, using the static defaults for any bound given
 * as zero.
 */
using Microsoft.Web.Http;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Api;

public static class SupportedApiVersions
{
    public static int MinVersion { get; set; }

    public static int MaxVersion { get; set; }

    public static IReadOnlyList<ApiVersion> VersionRange(int specifiedMin, int specifiedMax)
    {
        // For example, with MinVersion 1, VersionRange(0, 4) uses min 1.
        var min = specifiedMin is 0 ? MinVersion : specifiedMin;
        var max = specifiedMax is 0 ? MaxVersion : specifiedMax;
        return new Range(min, max).AsEnumerable().Select(v => new ApiVersion(v, 0)).ToList();
    }
}
