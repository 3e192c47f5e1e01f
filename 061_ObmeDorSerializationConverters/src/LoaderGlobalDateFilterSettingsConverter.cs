/*
 * Converts a loader's global date filter settings to and from SLoaderGlobalDateFilterSettings. The
 * date column is the only part passed through another converter, the injected IColumnIdConverter;
 * the two flags are copied directly.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(ILoaderGlobalDateFilterSettingsConverter) })]
    public class LoaderGlobalDateFilterSettingsConverter : ReferenceTypeConverter<LoaderGlobalDateFilterSettings, SLoaderGlobalDateFilterSettings>, ILoaderGlobalDateFilterSettingsConverter
    {
        private IColumnIdConverter columnIdConverter;

        public LoaderGlobalDateFilterSettingsConverter(
          IColumnIdConverter columnIdConverter)
        {
            this.columnIdConverter = columnIdConverter;
        }

        protected override SLoaderGlobalDateFilterSettings ToSerializationModelWhenNotNull(
          LoaderGlobalDateFilterSettings domainModel)
        {
            // DeriveFromRelationships on the domain side is stored under the name
            // DeriveFromDateRelationships. Both directions must keep this pairing or the flag is
            // lost on a round trip.
            return new SLoaderGlobalDateFilterSettings()
            {
                DateColumn = this.columnIdConverter.ToSerializationModel(domainModel.DateColumn),
                IsEnabled = domainModel.IsEnabled,
                DeriveFromDateRelationships = domainModel.DeriveFromRelationships
            };
        }

        protected override LoaderGlobalDateFilterSettings ToDomainModelWhenNotNull(
          SLoaderGlobalDateFilterSettings serializationModel)
        {
            // The column id is converted whatever IsEnabled says, so a disabled filter still keeps
            // its date column.
            return new LoaderGlobalDateFilterSettings()
            {
                DateColumn = this.columnIdConverter.ToDomainModel(serializationModel.DateColumn),
                IsEnabled = serializationModel.IsEnabled,
                DeriveFromRelationships = serializationModel.DeriveFromDateRelationships
            };
        }
    }
}
