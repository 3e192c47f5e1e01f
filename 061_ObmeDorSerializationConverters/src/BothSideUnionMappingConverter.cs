/*
 * Converts a union mapping between its domain interface and its serialization class, in both
 * directions, one member at a time. Both directions hand each member to an injected converter. The
 * two column ids share one converter, and the update options and the union column data type each
 * have their own. The converter keeps no per-call state, so the single shared instance that
 * Autofac registers under IBothSideUnionMappingConverter can serve every caller.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.Core;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IBothSideUnionMappingConverter) })]
    public class BothSideUnionMappingConverter : ReferenceTypeConverter<IBothSideUnionMapping, SBothSideUnionMapping>, IBothSideUnionMappingConverter
    {
        public BothSideUnionMappingConverter(IColumnIdConverter columnIdConverter, IColumnDataTypeConverter dataTypeConverter, IColumnUpdateOptionsConverter columnUpdateOptionsConverter)
        {
            _columnIdConverter = columnIdConverter;
            _dataTypeConverter = dataTypeConverter;
            _columnUpdateOptionsConverter = columnUpdateOptionsConverter;
        }

        // The domain member ColumnUpdateOptions is stored under the name Options, and the reader
        // must map that name back.
        protected override SBothSideUnionMapping ToSerializationModelWhenNotNull(IBothSideUnionMapping domainModel)
        {
            return new SBothSideUnionMapping
            {
                InColumnId = _columnIdConverter.ToSerializationModel(domainModel.InColumnId),
                UnionColumnId = _columnIdConverter.ToSerializationModel(domainModel.UnionColumnId),
                Options = _columnUpdateOptionsConverter.ToSerializationModel(domainModel.ColumnUpdateOptions),
                UnionColumnDataType = _dataTypeConverter.ToSerializationModel(domainModel.UnionColumnDataType)
            };
        }

        protected override IBothSideUnionMapping ToDomainModelWhenNotNull(SBothSideUnionMapping serializationModel)
        {
            // BothSideUnionMapping takes its arguments by position: in column, union column,
            // options, then data type. Both ids come from the same column id converter and so have
            // the same type, which means swapping them would compile but invert the mapping.
            return new BothSideUnionMapping(
                _columnIdConverter.ToDomainModel(serializationModel.InColumnId),
                _columnIdConverter.ToDomainModel(serializationModel.UnionColumnId),
                _columnUpdateOptionsConverter.ToDomainModel(serializationModel.Options),
                _dataTypeConverter.ToDomainModel(serializationModel.UnionColumnDataType));
        }

        private IColumnIdConverter _columnIdConverter;
        private IColumnDataTypeConverter _dataTypeConverter;
        private IColumnUpdateOptionsConverter _columnUpdateOptionsConverter;
    }
}
