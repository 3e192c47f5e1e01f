using Pelvazo.IO;
using Pelvazo.JsonSerialization;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Wrapper for web app key-value pair stores with JSON as serialization strategy. Will persistent serialized value of object.
    /// </summary>
    /// <typeparam name="T">Type of object to be persisted</typeparam>
    public class AppDataStore<T> : IAppDataStore<T>
        where T : class
    {
        private readonly IFileWriter m_fileWriter;
        private readonly IAppDataPathHelper m_appDataPathHelper;

        public AppDataStore(IFileWriter fileWriter, IAppDataPathHelper appDataPathHelper)
        {
            m_fileWriter = fileWriter;
            m_appDataPathHelper = appDataPathHelper;
        }

        /// <summary>
        /// Returns null when the file reader yields null text, which the interface exposes as a
        /// missing key; any other text is deserialized as persisted JSON.
        /// </summary>
        public T Get(string key)
        {
            var asText = m_fileWriter.ReadTextFile(m_appDataPathHelper.GetFilePath(key));
            if (asText == null)
            {
                return null;
            }

            return asText.PelvazoFromPersistedJson<T>();
        }

        public void Set(string key, T value)
        {
            // The whole value is serialized and written to the file mapped from the key, so a
            // second Set with the same key replaces the earlier content.
            var asText = value.PelvazoToPersistedJson();
            m_fileWriter.WriteTextFile(m_appDataPathHelper.GetFilePath(key), asText);
        }
    }
}
