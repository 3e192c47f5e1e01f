/*
 * Maps a pipeline index column between its domain and serialization forms, copying the id and
 * passing the column reference through the injected local column reference converter in both
 * directions, so a column written by one direction is read back by the same converter.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class PipelineIndexColumnConverter :
        ReferenceTypeConverter<IPipelineIndexColumn, SPipelineIndexColumn>,
        IPipelineIndexColumnConverter
    {
        /// <summary>
        /// Injected converter used for the Column member both when writing and when reading.
        /// </summary>
        private ILocalColumnReferenceConverter modelColumnReferenceConverter;

        public PipelineIndexColumnConverter(ILocalColumnReferenceConverter columnReferenceConverter)
        {
            modelColumnReferenceConverter = columnReferenceConverter;
        }

        /// <summary>
        /// Neither direction checks its argument for null; both read its members directly.
        /// </summary>
        protected override SPipelineIndexColumn ToSerializationModelWhenNotNull(IPipelineIndexColumn domainModel)
        {
            return new SPipelineIndexColumn
            {
                Id = domainModel.Id,
                Column = modelColumnReferenceConverter.ToSerializationModel(domainModel.Column)
            };
        }

        protected override IPipelineIndexColumn ToDomainModelWhenNotNull(SPipelineIndexColumn serializationModel)
        {
            // The stored id is wrapped in a new PipelineIndexColumnId.
            return new PipelineIndexColumn(
                new PipelineIndexColumnId(serializationModel.Id),
                modelColumnReferenceConverter.ToDomainModel(serializationModel.Column));
        }
    }
}
