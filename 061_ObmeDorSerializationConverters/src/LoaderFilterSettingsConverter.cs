/*
 * Converts loader filter settings by converting their single root clause group. The group
 * converter handles the whole nested clause tree.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(ILoaderFilterSettingsConverter) })]
    public class LoaderFilterSettingsConverter :
        ReferenceTypeConverter<LoaderFilterSettings, SFilterSettings>,
        ILoaderFilterSettingsConverter
    {
        private ILoaderClauseGroupConverter loaderClauseGroupConverter;
        
        public LoaderFilterSettingsConverter(
            ILoaderClauseGroupConverter loaderClauseGroupConverter
            )
        {
            this.loaderClauseGroupConverter = loaderClauseGroupConverter;
        }

        protected override SFilterSettings ToSerializationModelWhenNotNull(LoaderFilterSettings domainModel)
        {
            // RootClauseGroup is the only member carried across. It is passed on as it is, so a
            // null root is handled however the group converter handles null.
            return new SFilterSettings
            {
                RootClauseGroup = loaderClauseGroupConverter.ToSerializationModel(domainModel.RootClauseGroup),
            };
        }

        protected override LoaderFilterSettings ToDomainModelWhenNotNull(SFilterSettings serializationModel)
        {
            return new LoaderFilterSettings(
                rootClauseGroup: loaderClauseGroupConverter.ToDomainModel(serializationModel.RootClauseGroup)
            );
        }
    }
}
