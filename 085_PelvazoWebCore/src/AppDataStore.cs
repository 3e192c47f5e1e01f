using Autofac.AttributeExtensions;
using Pelvazo.IO;
using Pelvazo.JsonSerialization;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The web app's key-value store of any reference type (IAppDataStore; the typed AppDataStore&lt;T&gt; keeps one
    /// type): each key is a file in the app data folder holding the value as persisted JSON; a key never set reads
    /// as null. The portal's database configuration is kept here before any database exists.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAppDataStore) })]
    public class AppDataStore : IAppDataStore
    {
        private readonly IFileWriter _fileWriter;
        private readonly IAppDataPathHelper _appDataPathHelper;

        public AppDataStore(IFileWriter fileWriter, IAppDataPathHelper appDataPathHelper)
        {
            _fileWriter = fileWriter;
            _appDataPathHelper = appDataPathHelper;
        }

        public T Get<T>(string key) where T : class
        {
            return new AppDataStore<T>(_fileWriter, _appDataPathHelper).Get(key);
        }

        public void Set<T>(string key, T value) where T : class
        {
            new AppDataStore<T>(_fileWriter, _appDataPathHelper).Set(key, value);
        }
    }
}
