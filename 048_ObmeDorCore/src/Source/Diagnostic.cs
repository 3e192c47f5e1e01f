/*
 * Holds one key/value pair, both fixed by the constructor and read-only afterwards.
 */
namespace ObmeDor.Core.Source
{
    public class Diagnostic
    {
        public Diagnostic(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }
        public string Value { get; }
    }
}
