/*
 * Exposes a router URI and a flag that says whether one is available.
 */
using System;

namespace Pelvazo.Web.Core.WebFarm
{
    public interface IRouterConnectionInfoProvider
    {
        Uri RouterUri { get; }
        bool HasRouterUri { get; }
    }
}
