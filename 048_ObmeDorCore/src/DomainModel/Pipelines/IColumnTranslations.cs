using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

using GarmeFen.Core.Localization;

using ColumnTranslationsDictionary = IDictionary<ColumnId, GarmeFen.Core.Localization.LocalizableString>;

/// <summary>
/// Represents column captions/descriptions for a pipeline - using the localized caption inside LocalizableString
/// but still provides access to the actual master language version
/// </summary>
public interface IColumnTranslations
{
    /// <summary>
    /// Returns the master-language text, not the localized caption.
    /// </summary>
    string GetMasterTranslation(ColumnId columnId);
    /// <summary>
    /// Writes only the master-language text for the column.
    /// </summary>
    void SetMasterTranslation(ColumnId columnId, string translation);
    /// <summary>
    /// Localized caption for the column, wrapped as a LocalizableString.
    /// </summary>
    LocalizableString Get(ColumnId columnId);
    void Remove(ColumnId columnId);
    /// <summary>
    /// Columns that currently have a stored translation.
    /// </summary>
    IEnumerable<ColumnId> Columns { get; }
    /// <summary>
    /// Underlying map from column id to localized text.
    /// </summary>
    ColumnTranslationsDictionary Translations { get; }
}
