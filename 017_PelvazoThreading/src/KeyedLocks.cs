/*
 * Hands out one shared monitor object per string key, for use in lock statements.
 */
using System.Collections.Concurrent;

namespace Pelvazo.Threading {
    public class KeyedLocks {
        private readonly ConcurrentDictionary<string, object> _mutexes = new ConcurrentDictionary<string, object>();

        public object Get(string key) {
            if (key == null) {
                // A null key gets a fresh object on each call, so null-keyed callers never block
                // one another.
                return new object();
            }

            return _mutexes.GetOrAdd(key, k => new object());
        }
    }
}
