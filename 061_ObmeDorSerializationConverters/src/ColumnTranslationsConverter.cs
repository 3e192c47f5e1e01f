/*
 * Converts column captions and descriptions, which are two separate per-column translation maps,
 * to and from one list of records that carries both for each column. Outbound merges the two key
 * sets. Inbound splits the list back into two maps and skips missing values on each side.
 * ColumnTranslationsWrapper only holds the rebuilt pair.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IColumnTranslationsConverter) })]
    public class ColumnTranslationsConverter : ReferenceTypeConverter<IColumnTranslationsWrapper, SColumnTranslations>, IColumnTranslationsConverter
    {
        private ILocalizableStringConverter _localizableStringConverter;
        private IColumnIdConverter _columnIdConverter;

        public ColumnTranslationsConverter(ILocalizableStringConverter localizableStringConverter, IColumnIdConverter columnIdConverter)
        {
            _localizableStringConverter = localizableStringConverter;
            _columnIdConverter = columnIdConverter;
        }

        protected override SColumnTranslations ToSerializationModelWhenNotNull(IColumnTranslationsWrapper domainModel)
        {
            // Union yields each column id once, even when it has both a caption and a description.
            // For example, captions keyed A and B with descriptions keyed B and C give records for
            // A, B and C.
            var columnIds = domainModel.Captions.Translations.Keys.Union(domainModel.Descriptions.Translations.Keys);
            return new SColumnTranslations()
            {
                Translations = columnIds.Select(c =>
                new SColumnTranslation()
                {
                    ColumnId = _columnIdConverter.ToSerializationModel(c),
                    Caption = _localizableStringConverter.ToSerializationModel(domainModel.Captions.Translations.Get(c)),
                    Description = _localizableStringConverter.ToSerializationModel(domainModel.Descriptions.Translations.Get(c))
                }).ToList()
            };
        }

        protected override IColumnTranslationsWrapper ToDomainModelWhenNotNull(SColumnTranslations serializationModel)
        {
            // Only records with a non-null Caption feed the caption map, and likewise for
            // descriptions, so a record with only a description adds nothing here. A column id
            // repeated among the kept records makes ToDictionary throw ArgumentException.
            var captions = new ColumnTranslations(serializationModel.Translations.Where(s => s.Caption != null).ToDictionary(s => _columnIdConverter.ToDomainModel(s.ColumnId),
                    s => _localizableStringConverter.ToDomainModel(s.Caption)));

            IColumnTranslations descriptions = new ColumnTranslations(serializationModel.Translations.Where(s => s.Description != null).ToDictionary(s => _columnIdConverter.ToDomainModel(s.ColumnId),
                   s => _localizableStringConverter.ToDomainModel(s.Description)));

            return new ColumnTranslationsWrapper(captions, descriptions);
        }
    }

    /// <summary>
    /// Holds the pair returned by the inbound conversion; both properties are set once in the
    /// constructor and only store the maps given.
    /// </summary>
    public class ColumnTranslationsWrapper : IColumnTranslationsWrapper
    {
        public ColumnTranslationsWrapper(IColumnTranslations captions, IColumnTranslations descriptions)
        {
            Captions = captions;
            Descriptions = descriptions;
        }

        public IColumnTranslations Captions { get; }
        public IColumnTranslations Descriptions { get; }
    }
}
