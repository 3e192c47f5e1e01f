/*
 * Process-wide in-memory store of view states keyed by string and backed by a concurrent
 * dictionary, registered as a single instance.
 */
using System.Collections.Concurrent;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    [SingleInstance(As = new[]{typeof(IMemoryViewStateRepository)})]
    public class MemoryViewStateRepository : IMemoryViewStateRepository
    {
        public IViewState Load(string key)
        {
            // A missing key gives the default value rather than an exception.
            return _viewStates.GetOrDefault(key);
        }

        public void Save(string key, IViewState viewState)
        {
            _viewStates[key] = viewState;
        }

        public void Delete(string key)
        {
            // Deletion goes by ordinal prefix: deleting "abc" removes "abc", "abc:1" and "abcd"
            // alike.
            _viewStates.RemoveAll(x => x.Key.StartsWith(key, System.StringComparison.Ordinal));
        }

        private readonly ConcurrentDictionary<string, IViewState> _viewStates = new ConcurrentDictionary<string, IViewState>();
    }
}
