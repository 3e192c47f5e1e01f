/*
 * Per-user watch history: a read-only map from string keys to DateTimeOffset, a call that marks
 * one id watched, and a reset of the whole history.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Persistence
{
    public interface IWatchHistoryRepository
    {
        IReadOnlyDictionary<string, DateTimeOffset> GetUserWatchHistory(string userId);
        void SetVideoWatched(string userId, string watchId);
        void ResetUserWatchHistory(string userId);
    }
}
