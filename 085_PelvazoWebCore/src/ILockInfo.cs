/*
 * Exposes a lock's type as a read-only LockType value.
 */
using System;

namespace Pelvazo.Web.Core
{

    public interface ILockInfo 
    {
        Pelvazo.Web.Core.Controllers.LockType Type { get; }
    }
}
