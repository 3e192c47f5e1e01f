/*
 * Exposes Autofac's keyed-service index through the library's IIndex by forwarding both the
 * indexer and TryGetValue; Build registers it as the open-generic IIndex implementation.
 */
namespace Pelvazo.DependencyInjection.Autofac
{
    public class AutofacIndex<TKey, TValue> : IIndex<TKey, TValue>
    {
        private readonly global::Autofac.Features.Indexed.IIndex<TKey, TValue> _index;

        public AutofacIndex(global::Autofac.Features.Indexed.IIndex<TKey, TValue> index)
        {
            _index = index;
        }

        public TValue this[TKey key] => _index[key];

        public bool TryGetValue(TKey key, out TValue? value) => _index.TryGetValue(key, out value);
    }
}
