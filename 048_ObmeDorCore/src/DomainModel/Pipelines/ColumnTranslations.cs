/*
 * Keeps a thread-safe map from column id to localizable translation, and creates an empty entry
 * the first time any column is accessed.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class ColumnTranslations : IColumnTranslations
    {
        private readonly ConcurrentDictionary<ColumnId, LocalizableString> _columnTranslations = new();

        public ColumnTranslations()
        {
        }

        public ColumnTranslations(IDictionary<ColumnId, LocalizableString> translations)
        {
            _columnTranslations.Init(translations);
        }

        public string GetMasterTranslation(ColumnId columnId)
        {
            // Goes through Get, so reading a column that has no entry adds an empty one, which
            // then shows up in Columns.
            return Get(columnId).DefaultCultureValue.NullIfEmpty();
        }

        public void SetMasterTranslation(ColumnId columnId, string translation)
        {
            // A null translation is stored as an empty string.
            Get(columnId).SetDefaultCultureValue(translation ?? "");
        }

        public LocalizableString Get(ColumnId columnId)
        {
            return _columnTranslations.GetOrAdd(columnId, _ => new LocalizableString());
        }

        public void Remove(ColumnId columnId)
        {
            _columnTranslations.TryRemove(columnId, out _);
        }

        public IEnumerable<ColumnId> Columns => _columnTranslations.Keys;

        /// <summary>
        /// Hands out the live dictionary, so changes made through it alter this instance.
        /// </summary>
        public IDictionary<ColumnId, LocalizableString> Translations => _columnTranslations;
    }
}
