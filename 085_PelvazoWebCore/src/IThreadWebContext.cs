/*
 * Context returns an IDisposable, so callers can scope it with a using block.
 */
using System;

namespace Pelvazo.Web.Core
{
    public interface IThreadWebContext
    {
        IDisposable Context();
    }
}
