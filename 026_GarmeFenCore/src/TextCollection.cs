using System.Collections.Generic;

namespace GarmeFen.Core
{
    /// <summary>
    /// The texts of one collection in one culture, by key.
    /// </summary>
    public class TextCollection
    {
        private readonly IReadOnlyDictionary<string, string> _values;

        public TextCollection(IReadOnlyDictionary<string, string> values)
        {
            _values = values ?? new Dictionary<string, string>();
        }

        // A missing key gives null, as ResourceManager.GetString does.
        public string Get(string key) => key != null && _values.TryGetValue(key, out var value) ? value : null;

        public IReadOnlyDictionary<string, string> GetValues() => _values;
    }
}
