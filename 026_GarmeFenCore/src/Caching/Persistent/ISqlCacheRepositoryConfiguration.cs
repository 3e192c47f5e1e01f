/*
 * Exposes one TimeSpan setting for updates to an entry's last-accessed time.
 */
using System;
using Pelvazo.Time;

namespace GarmeFen.Core.Caching.Persistent;

public interface ISqlCacheRepositoryConfiguration
{
    TimeSpan LastAccessedTimeUpdateInterval { get; }
}
