using GarmeFen.Core.Diagnostics;
using Pelvazo.JsonSerialization;

namespace GarmeFen.Portal.Models.Diagnostics
{
    /// <summary>
    /// A diagnostics package item written as JSON (like CsvDiagnosticsPackageItem for CSV; written from its caller,
    /// SessionItemProvider's "Session.json").
    /// </summary>
    public class JsonDiagnosticsPackageItem<T> : IDiagnosticsPackageItem<T>
    {
        public JsonDiagnosticsPackageItem(string key, T value)
        {
            Key = key;
            Value = value;
        }

        public T Value { get; }
        public string Key { get; }

        public string Content => Value.PelvazoToCleanJson();
    }
}
