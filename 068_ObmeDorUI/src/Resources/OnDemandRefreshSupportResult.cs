/*
 * Serializable three-way result for on-demand refresh support, numbered from 0 in declaration
 * order.
 */
using System;

namespace ObmeDor.UI.Resources
{
    [Serializable]
    public enum OnDemandRefreshSupportResult
    {
        Unsupported,
        Skipped,
        Supported
    }
}
