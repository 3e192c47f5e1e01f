/*
 * Converts a user pipeline index to and from its serialization form by copying the scalar fields,
 * running each column through the injected column converter and mapping the index type with
 * ConvertByName. On reading, IsUnique also picks the argument given for the type conversion.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class PipelineIndexConverter :
        ReferenceTypeConverter<IUserPipelineIndex, SPipelineIndex>,
        IPipelineIndexConverter
    {
        /// <summary>
        /// Injected per-column converter used in both directions.
        /// </summary>
        private IPipelineIndexColumnConverter modelPipelineIndexColumnConverter;

        public PipelineIndexConverter(IPipelineIndexColumnConverter columnConverter)
        {
            modelPipelineIndexColumnConverter = columnConverter;
        }

        protected override SPipelineIndex ToSerializationModelWhenNotNull(IUserPipelineIndex domainModel)
        {
            return new SPipelineIndex
            {
                Id = domainModel.Id,

                Name = domainModel.Name,
                Description = domainModel.Description,
                Enabled = domainModel.Enabled,
                IsUnique = domainModel.IsUnique,

                Columns = domainModel.Columns.Select(c => modelPipelineIndexColumnConverter.ToSerializationModel(c)).ToList(),
                Type = domainModel.IndexType.ConvertByName<SPipelineIndexType>()
            };
        }

        protected override IUserPipelineIndex ToDomainModelWhenNotNull(SPipelineIndex serializationModel)
        {
            return new UserPipelineIndex(
                new PipelineIndexId(serializationModel.Id),

                serializationModel.Name,
                serializationModel.Description,
                serializationModel.Enabled,
                serializationModel.IsUnique,

                columns: serializationModel.Columns.Select(c => modelPipelineIndexColumnConverter.ToDomainModel(c)),
                indexType: serializationModel.Type.ConvertByName<PipelineIndexType>(serializationModel.IsUnique ? PipelineIndexType.Unique : PipelineIndexType.NonUnique));
        }
    }
}
