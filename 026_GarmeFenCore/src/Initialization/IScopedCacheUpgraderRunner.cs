/*
 * Runs a callback on a TUpgrader, with or without a result, using the cache according to
 * CacheType.
 */
using System;

namespace GarmeFen.Core.Initialization;

public interface IScopedCacheUpgraderRunner
{
    void Run<TUpgrader>(Action<TUpgrader> onUpgrade, CacheType cacheType);
    TResult Run<TUpgrader, TResult>(Func<TUpgrader, TResult> onUpgrade, CacheType cacheType);
}
