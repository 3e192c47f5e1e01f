using System.Collections;
using System.Collections.Generic;

namespace Pelvazo.Logging
{
    /// <summary>How an <see cref="ILoggable"/> appears in the logs: a short text and named values.</summary>
    public class LogContent : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _properties = new List<KeyValuePair<string, object>>();

        public LogContent(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public IReadOnlyList<KeyValuePair<string, object>> Properties => _properties;

        public void Add(string name, object value) => _properties.Add(new KeyValuePair<string, object>(name, value));

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _properties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => Text;
    }

    /// <summary>Named values that a <see cref="ILoggableException"/> adds to its log event.</summary>
    public class LogProperties : Dictionary<string, object>
    {
    }
}
