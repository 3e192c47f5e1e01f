using System.Collections.Concurrent;

namespace Pelvazo.Text
{
    /// <summary>Keeps one instance of each distinct text, so that many equal texts share their memory.</summary>
    public class StringPool
    {
        private readonly ConcurrentDictionary<string, string> _strings = new ConcurrentDictionary<string, string>();

        /// <summary>The pool's instance equal to <paramref name="value"/>, added first when there is none; null stays null.</summary>
        public string GetOrAdd(string value) => value == null ? null : _strings.GetOrAdd(value, value);
    }

    /// <summary>Hands out the string pool to use.</summary>
    public interface IStringPoolProvider
    {
        StringPool Get();
    }

    /// <summary>A new pool for each use, so pooled texts live only as long as that use.</summary>
    public class OneTimeStringPoolProvider : IStringPoolProvider
    {
        public StringPool Get() => new StringPool();
    }
}
