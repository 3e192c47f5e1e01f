/*
 * Converts any loader state to and from its serialized form. It checks the runtime type and hands
 * the object to the one specific converter for that loader kind, out of six kinds. The two
 * switches mirror each other, so a new loader kind needs a case in each, plus an injected
 * converter and a constructor parameter. An object of an unlisted type ends in
 * ArgumentOutOfRangeException.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    /// <summary>
    /// Registered as one shared instance exposed as ILoaderConverter. It holds no state beyond its
    /// readonly converter references.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILoaderConverter) })]
    public class LoaderConverter : ReferenceTypeConverter<ILoaderState, SLoader>, ILoaderConverter
    {
        // One converter per loader kind, and each is used in both directions by the matching cases
        // below.
        private readonly IFromDataSourceTableLoaderConverter _fromDataSourceTableLoaderConverter;
        private readonly IFromDataSourceQueryLoaderConverter _fromDataSourceQueryLoaderConverter;
        private readonly IFromDateSettingsLoaderConverter _fromDateSettingsLoaderConverter;
        private readonly IFromDataEntryLoaderConverter _fromDataEntryLoaderConverter;
        private readonly IFromPipelineLoaderConverter _fromPipelineLoaderConverter;
        private readonly IFromWarehouseQueryLoaderConverter _fromWarehouseQueryLoaderConverter;

        public LoaderConverter(IFromDataSourceTableLoaderConverter fromDataSourceTableLoaderConverter, IFromDataSourceQueryLoaderConverter fromDataSourceQueryLoaderConverter, IFromDateSettingsLoaderConverter fromDateSettingsLoaderConverter, IFromDataEntryLoaderConverter fromDataEntryLoaderConverter, IFromPipelineLoaderConverter fromPipelineLoaderConverter, IFromWarehouseQueryLoaderConverter fromWarehouseQueryLoaderConverter)
        {
            _fromDataSourceTableLoaderConverter = fromDataSourceTableLoaderConverter;
            _fromDataSourceQueryLoaderConverter = fromDataSourceQueryLoaderConverter;
            _fromDateSettingsLoaderConverter = fromDateSettingsLoaderConverter;
            _fromDataEntryLoaderConverter = fromDataEntryLoaderConverter;
            _fromPipelineLoaderConverter = fromPipelineLoaderConverter;
            _fromWarehouseQueryLoaderConverter = fromWarehouseQueryLoaderConverter;
        }

        // When an object matches more than one type pattern, the first matching case wins, so case
        // order decides the outcome. Each case passes the object on already cast to the concrete
        // serialized type that the specific converter expects.
        protected override ILoaderState ToDomainModelWhenNotNull(SLoader serializationModel)
        {
            switch (serializationModel)
            {
                case SFromDataSourceTableLoader sFromDataSourceTableLoader:
                    return _fromDataSourceTableLoaderConverter.ToDomainModel(sFromDataSourceTableLoader);
                case SFromDataSourceQueryLoader sFromDataSourceQueryLoader:
                    return _fromDataSourceQueryLoaderConverter.ToDomainModel(sFromDataSourceQueryLoader);
                case SFromDateSettingsLoader sFromDateSettingsLoader:
                    return _fromDateSettingsLoaderConverter.ToDomainModel(sFromDateSettingsLoader);
                case SFromDataEntryLoader sFromDataEntryLoader:
                    return _fromDataEntryLoaderConverter.ToDomainModel(sFromDataEntryLoader);
                case SFromPipelineLoader sFromPipelineLoader:
                    return _fromPipelineLoaderConverter.ToDomainModel(sFromPipelineLoader);
                case SFromWarehouseQueryLoader sFromWarehouseQueryLoader:
                    return _fromWarehouseQueryLoaderConverter.ToDomainModel(sFromWarehouseQueryLoader);
                // Reached for any loader whose runtime type is not listed above. The exception
                // names the parameter, not the unmatched type.
                default: throw new ArgumentOutOfRangeException(nameof(serializationModel));
            }
        }

        // Matches on domain interfaces, except for the data entry case. That case matches the
        // concrete FromDataEntryLoaderState class, so only that class and types derived from it
        // reach the data entry converter.
        protected override SLoader ToSerializationModelWhenNotNull(ILoaderState domainModel)
        {
            switch (domainModel)
            {
                case IFromDataSourceTableLoaderState fromDataSourceTableLoader:
                    return _fromDataSourceTableLoaderConverter.ToSerializationModel(fromDataSourceTableLoader);
                case IFromDataSourceQueryLoaderState fromDataSourceQueryLoader:
                    return _fromDataSourceQueryLoaderConverter.ToSerializationModel(fromDataSourceQueryLoader);
                case IFromDateSettingsLoaderState fromDateSettingsLoader:
                    return _fromDateSettingsLoaderConverter.ToSerializationModel(fromDateSettingsLoader);
                case FromDataEntryLoaderState fromDataEntryLoader:
                    return _fromDataEntryLoaderConverter.ToSerializationModel(fromDataEntryLoader);
                case IFromPipelineLoaderState fromPipelineLoader:
                    return _fromPipelineLoaderConverter.ToSerializationModel(fromPipelineLoader);
                case IFromWarehouseQueryLoaderState fromwarehouseQueryLoader:
                    return _fromWarehouseQueryLoaderConverter.ToSerializationModel(fromwarehouseQueryLoader);
                // Thrown for any domain state that matches none of the six cases, for example a
                // new loader kind that has no case here yet.
                default: throw new ArgumentOutOfRangeException(nameof(domainModel));

            }
        }
    }
}
