/*
 * Scopes view states to one session by prefixing each key with the session id and a colon before
 * delegating to the shared memory repository. Delete also removes the key's lock, and Clear
 * deletes by the bare session id, so prefix deletion removes every key stored for that session.
 */
using GarmeFen.Portal.Filters;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class ReadOnlySessionViewStateRepository : IViewStateRepository
    {
        private readonly SessionId _sessionId;
        private readonly IMemoryViewStateRepository _viewStateRepository;
        private readonly IViewStateLockProvider _viewStateLockProvider;

        public ReadOnlySessionViewStateRepository(SessionId sessionId, IMemoryViewStateRepository viewStateRepository,
            IViewStateLockProvider viewStateLockProvider)
        {
            _sessionId = sessionId;
            _viewStateRepository = viewStateRepository;
            _viewStateLockProvider = viewStateLockProvider;
        }

        public IViewState Load(string key)
        {
            var cacheKey = GetKey(key);
            return _viewStateRepository.Load(cacheKey);
        }

        public void Save(string key, IViewState viewState)
        {
            var cacheKey = GetKey(key);
            _viewStateRepository.Save(cacheKey, viewState);
        }

        public void Delete(string key)
        {
            // The lock is removed with the unprefixed key, while the stored entry uses the
            // session-prefixed key.
            _viewStateLockProvider.Remove(key);
            var cacheKey = GetKey(key);
            _viewStateRepository.Delete(cacheKey);
        }

        public void Clear()
        {
            // The memory repository deletes by prefix, so the bare session id covers every
            // "sessionId:..." entry.
            _viewStateRepository.Delete((string)_sessionId);
        }

        private string GetKey(string key)
        {
            // For session "s1" and key "k" this gives "s1:k".
            return $"{_sessionId}:{key}";
        }
    }
}
