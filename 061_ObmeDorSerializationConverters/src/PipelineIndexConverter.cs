/*
 * Converts a user-defined pipeline index to and from SPipelineIndex. Scalar fields are copied, and
 * the id is cast to and from its string form. Each column goes through the injected
 * IPipelineIndexColumnConverter, and the index type is mapped between PipelineIndexType and
 * SPipelineIndexType by enum member name.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IPipelineIndexConverter) })]
    public class PipelineIndexConverter : ReferenceTypeConverter<IUserPipelineIndex, SPipelineIndex>, IPipelineIndexConverter
    {
        private IPipelineIndexColumnConverter columnConverter;

        public PipelineIndexConverter(IPipelineIndexColumnConverter columnConverter)
        {
            this.columnConverter = columnConverter;
        }

        protected override SPipelineIndex ToSerializationModelWhenNotNull(IUserPipelineIndex domainModel)
        {
            // Columns are converted into a list in their original order. Casting IndexType to Enum
            // lets EnumTypeHelper pick the SPipelineIndexType member with the same name.
            return new SPipelineIndex
            {
                Id = (string)domainModel.Id,
                Name = domainModel.Name,
                Description = domainModel.Description,
                Enabled = domainModel.Enabled,
                IsUnique = domainModel.IsUnique,
                Columns = domainModel.Columns.Select<IPipelineIndexColumn, SPipelineIndexColumn>(c => columnConverter.ToSerializationModel(c)).ToList<SPipelineIndexColumn>(),
                Type = EnumTypeHelper.ConvertByName<SPipelineIndexType>((Enum)domainModel.IndexType)
            };
        }

        protected override IUserPipelineIndex ToDomainModelWhenNotNull(SPipelineIndex serializationModel)
        {
            // Columns are passed as a deferred Select, so each column is converted only when
            // UserPipelineIndex enumerates the sequence. Along with the stored type,
            // EnumTypeHelper also gets a second value: Unique when IsUnique is set, and Default
            // otherwise.
            return new UserPipelineIndex(new PipelineIndexId(serializationModel.Id), serializationModel.Name, serializationModel.Description, serializationModel.Enabled, serializationModel.IsUnique, serializationModel.Columns.Select<SPipelineIndexColumn, IPipelineIndexColumn>(c => columnConverter.ToDomainModel(c)), EnumTypeHelper.ConvertByName<PipelineIndexType>((Enum)serializationModel.Type, serializationModel.IsUnique ? PipelineIndexType.Unique : PipelineIndexType.Default));
        }
    }
}
