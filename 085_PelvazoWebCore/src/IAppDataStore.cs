/*
 * Declares a string-keyed store that gets and sets reference-type values, plus a helper that maps
 * a file name to a path.
 */
using System.Xml.Serialization;
using Pelvazo.Text;

namespace Pelvazo.Web.Core
{
    public interface IAppDataStore
    {
        T   Get<T>(string key) where T : class;
        void Set<T>(string key, T value) where T : class;
    }

    public interface IAppDataPathHelper
    {
        string GetFilePath(string fileName);
    }
}
