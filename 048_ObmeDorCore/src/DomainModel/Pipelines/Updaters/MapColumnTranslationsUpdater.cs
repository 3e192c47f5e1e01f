/*
 * Copies the caption and the description of one column onto another column of the same pipeline,
 * leaving the source column's entries in place.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

/// <summary>
/// Handles moving of column translations for a data map.
/// </summary>
[SingleInstance(As = new[] { typeof(IMapColumnTranslationsUpdater) })]
public class MapColumnTranslationsUpdater : IMapColumnTranslationsUpdater
{
  public void MoveTranslationsToColumn(IPipeline pipeline, ColumnId sourceId, ColumnId targetId)
  {
    UpdateTranslations(pipeline.ColumnCaptions, sourceId, targetId);
    UpdateTranslations(pipeline.ColumnDescriptions, sourceId, targetId);
  }

  private static void UpdateTranslations(IColumnTranslations translations, ColumnId sourceId, ColumnId targetId)
  {
    var translation = translations.Translations.Get(sourceId);
    // When the source has no translation, the target's entry is removed too, so the target ends up
    // matching the source; a present translation is stored as a clone rather than as the source's
    // own instance.
    if(translation is not null)
    {
      translations.Translations[targetId] = translation.Clone();
    }
    else
    {
      translations.Translations.Remove(targetId);
    }
  }
}
