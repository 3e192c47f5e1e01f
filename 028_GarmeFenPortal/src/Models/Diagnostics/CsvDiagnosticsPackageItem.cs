/*
 * Wraps a keyed sequence as a diagnostics package item whose content is rendered on demand as
 * comma-separated CSV.
 */
using System.Collections.Generic;
using GarmeFen.Core.Diagnostics;
using Pelvazo.Text.Csv;

namespace GarmeFen.Portal.Models.Diagnostics
{
    public class CsvDiagnosticsPackageItem<T> : IDiagnosticsPackageItem<IEnumerable<T>>
    {
        private const int ExcelCellLimit = 32766;

        public CsvDiagnosticsPackageItem(string key, IEnumerable<T> value)
        {
            Value = value;
            Key = key;
        }

        public IEnumerable<T> Value { get; }
        public string Key { get; }

        /// <summary>
        /// Rebuilt on every read from Value, so a lazily evaluated Value is enumerated again on
        /// each access.
        /// </summary>
        public string Content => Value.ToEscapedCsv(",", ExcelCellLimit);
    }
}
