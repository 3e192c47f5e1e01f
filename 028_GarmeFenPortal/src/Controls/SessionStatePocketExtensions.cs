/*
 * Keeps a tree of state pockets in session: each pocket holds a dictionary from child control id
 * to that child's pocket key. A child key is a new GUID made on first request for that id.
 * Clearing a pocket first clears every listed child, depth first, then the pocket itself, and
 * removing a child clears its subtree before dropping its entry.
 */
using System;
using System.Collections.Concurrent;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Controls
{
    public static class SessionStatePocketExtensions
    {
        /// <summary>
        /// One lock shared by all pockets guards creating the child key dictionary, so two
        /// concurrent first calls can't each store a different dictionary.
        /// </summary>
        private static readonly object childKeyLock = new object();

        public static void ClearRecursively(this IStatePocket statePocket)
        {
            if (statePocket.ExistsInSession())
            {
                var childKeys = statePocket.ChildKeys();
                if (childKeys != null)
                {
                    // Each child clears through its own child keys, so a whole subtree is emptied
                    // before its parent.
                    foreach (var childKey in childKeys.Keys)
                    {
                        var child = StaticStatePocketProvider.GetSafe(childKeys[childKey]);
                        child.ClearRecursively();
                    }
                }
                statePocket.Clear();
            }
        }

        /// <summary>
        /// The ChildStatePocketKeys dictionary matches an ID to the StatePocketKey to be passed to that control.
        /// </summary>
        public static ConcurrentDictionary<string, string> ChildKeys(this IStatePocket statePocket)
        {
            using (PelvazoLock.Lock(childKeyLock))
            {
                if (statePocket["ChildStatePocketKeys"] == null)
                {
                    statePocket["ChildStatePocketKeys"] = new ConcurrentDictionary<string, string>();
                }

                return (ConcurrentDictionary<string, string>)statePocket["ChildStatePocketKeys"];
            }
        }

        public static string GetChildStatePocketKey(this IStatePocket statePocket, string childId)
        {
            if (statePocket == null)
            {
                throw new ArgumentNullException(nameof(statePocket));
            }

            if (string.IsNullOrEmpty(childId))
            {
                throw new ArgumentNullException(nameof(childId));
            }

            // GetOrAdd keeps the key stable: the first call for an id stores a new GUID string and
            // later calls return that same string.
            return statePocket.ChildKeys()?.GetOrAdd(childId, key => Guid.NewGuid().ToString());
        }

        public static void RemoveChildStatePocket(this IStatePocket statePocket, string childId)
        {
            if (string.IsNullOrEmpty(childId))
            {
                throw new ArgumentNullException(nameof(childId));
            }

            if (statePocket.ChildKeys().ContainsKey(childId))
            {
                // The child's subtree is cleared before its entry is dropped from this pocket's
                // dictionary.
                StaticStatePocketProvider.GetSafe(statePocket.ChildKeys()[childId]).ClearRecursively();
                statePocket.ChildKeys().TryRemove(childId, out var _);
            }
        }
    }
}
