using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// A set of operation to store and retreive a value of type <typeparamref name="T"/> by key.
    /// </summary>
    /// <typeparam name="T">Type of value</typeparam>
    public interface IAppDataStore<T> where T : class
    {
        /// <summary>
        /// Get a specific value by key
        /// </summary>
        /// <param name="key">The key for which the value it retrieved</param>
        /// <returns> The value paired with the provided key or null if no value for the key is present</returns>
        [CanBeNull]
        T Get(string key);

        /// <summary>
        /// Persist the value by providing a key
        /// </summary>
        /// <param name="key">The key used to uniquely identify the value</param>
        /// <param name="value">The value being persisted</param>
        void Set(string key, T value);
    }
}
