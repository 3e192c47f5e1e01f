using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    using Autofac.AttributeExtensions;

    /// <summary>
    /// Converts between domain models and serialization models related to host side only union mappings.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IHostSideOnlyUnionMappingConverter) })]
    public class HostSideOnlyUnionMappingConverter : ReferenceTypeConverter<IHostSideOnlyUnionMapping, SHostSideOnlyUnionMapping>, IHostSideOnlyUnionMappingConverter
    {
        private readonly IColumnIdConverter _columnIdConverter;
        private readonly IColumnUpdateOptionsConverter _columnUpdateOptionsConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="HostSideOnlyUnionMappingConverter"/> class.
        /// </summary>
        /// <param name="columnIdConverter">The column id converter.</param>
        /// <param name="columnUpdateOptionsConverter">The column update options converter.</param>
        public HostSideOnlyUnionMappingConverter(IColumnIdConverter columnIdConverter, IColumnUpdateOptionsConverter columnUpdateOptionsConverter)
        {
            _columnIdConverter = columnIdConverter;
            _columnUpdateOptionsConverter = columnUpdateOptionsConverter;
        }

        /// <inheritdoc />
        protected override SHostSideOnlyUnionMapping ToSerializationModelWhenNotNull(IHostSideOnlyUnionMapping domainModel)
        {
            // Only the input column and its update options are stored for a host-side-only
            // mapping.
            return new SHostSideOnlyUnionMapping
            {
                InColumnId = _columnIdConverter.ToSerializationModel(domainModel.InColumnId), 
                Options = _columnUpdateOptionsConverter.ToSerializationModel(domainModel.ColumnUpdateOptions)
            };
        }

        /// <inheritdoc />
        protected override IHostSideOnlyUnionMapping ToDomainModelWhenNotNull(SHostSideOnlyUnionMapping serializationModel)
        {
            // Each part goes through its own converter, so null handling for a missing column id
            // or options is left to those converters.
            return new HostSideOnlyUnionMapping(_columnIdConverter.ToDomainModel(serializationModel.InColumnId), _columnUpdateOptionsConverter.ToDomainModel(serializationModel.Options));
        }
    }
}
