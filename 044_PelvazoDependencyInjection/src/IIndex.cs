/*
 * Looks up a keyed service by indexer, or by TryGetValue.
 */
namespace Pelvazo.DependencyInjection
{
    public interface IIndex<in TKey, TService>
    {
        TService this[TKey key] { get; }

        bool TryGetValue(TKey key, out TService? value);
    }
}
