using System;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters {
    /// <summary>
    /// An implementation of <see cref="IUnionSideOnlyUnionMappingConverter"/>.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUnionSideOnlyUnionMappingConverter) })]
    public class UnionSideOnlyUnionMappingConverter : IUnionSideOnlyUnionMappingConverter {
        // The three converters are set once by the constructor and shared across calls, because
        // the class is registered as a single instance.
        private readonly IColumnIdConverter columnIdConverter;
        private readonly IColumnDataTypeConverter dataTypeConverter;
        private readonly IDatabaseObjectNameConverter databaseObjectNameConverter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UnionSideOnlyUnionMappingConverter(
            IColumnIdConverter columnIdConverter,
            IColumnDataTypeConverter dataTypeConverter,
            IDatabaseObjectNameConverter databaseObjectNameConverter) {
            this.columnIdConverter = columnIdConverter;
            this.dataTypeConverter = dataTypeConverter;
            this.databaseObjectNameConverter = databaseObjectNameConverter;
        }

        /// <summary>
        /// Converts a domain model to a serialization model.
        /// </summary>
        public SUnionSideOnlyUnionMapping ToSerializationModel(IUnionSideOnlyUnionMapping domainModel) {
            return new SUnionSideOnlyUnionMapping {
                UnionColumnId = columnIdConverter.ToSerializationModel(domainModel.UnionColumnId),
                Name = databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = dataTypeConverter.ToSerializationModel(domainModel.UnionColumnDataType),
            };
        }

        /// <summary>
        /// Converts a serialization model to a domain model.
        /// </summary>
        public IUnionSideOnlyUnionMapping ToDomainModel(Guid stepId, SUnionSideOnlyUnionMapping serializationModel) {
            // Constructor arguments are positional: stepId, column id, name, then data type. The
            // data type comes last here, though the serialization initializer above lists the data
            // type after the name.
            return new UnionSideOnlyUnionMapping(
                stepId,
                columnIdConverter.ToDomainModel(serializationModel.UnionColumnId),
                databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                dataTypeConverter.ToDomainModel(serializationModel.DataType));
        }
    }
}
