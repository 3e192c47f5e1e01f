/*
 * ClearContext returns an IDisposable, so a caller can wrap its work in a using block.
 */
using System;
using System.Security.Principal;

namespace Pelvazo.Web.Core
{
    public interface IRequestContextBoundary
    {
        IDisposable ClearContext();
    }
}
