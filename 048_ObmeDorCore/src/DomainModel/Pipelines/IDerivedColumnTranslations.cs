/*
 * Returns a localizable string for a column id; IDerivedColumnTranslationsFactory creates one of
 * these per pipeline.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IDerivedColumnTranslations
{
    LocalizableString Get(ColumnId columnId);
}
