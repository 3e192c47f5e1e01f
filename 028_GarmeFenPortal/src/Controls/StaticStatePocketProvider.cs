/*
 * Gives static access to one state pocket provider, starting with the session-backed provider.
 * Override swaps in another provider for all later calls and rejects null, while UseDefault puts
 * back a new session-backed one.
 */
using System;

namespace GarmeFen.Portal.Controls
{
    public static class StaticStatePocketProvider
    {
        private static IStatePocketProvider _provider = new StatePocketProvider();

        public static IStatePocket GetExisting(string key)
        {
            return Current.GetExisting(key);
        }

        public static IStatePocket GetSafe(string key)
        {
            return Current.GetStatePocketSafe(key);
        }

        public static IStatePocket GetOrCreate(string key)
        {
            return Current.GetOrCreateStatePocket(key);
        }

        private static IStatePocketProvider Current
        {
            get
            {
                return _provider;
            }
        }

        /// <summary>
        /// The field is static, so the replacement applies to every caller in the process.
        /// </summary>
        public static void Override(IStatePocketProvider newProvider)
        {
            _provider = newProvider ?? throw new ArgumentNullException(nameof(newProvider));
        }

        public static void UseDefault()
        {
            _provider = new StatePocketProvider();
        }
    }
}
