/*
 * Converts one index column between its domain and serialized forms, copying the Id and delegating
 * the column reference to the local column reference converter.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Registered as one shared instance behind IPipelineIndexColumnConverter.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPipelineIndexColumnConverter) })]
    public class PipelineIndexColumnConverter : ReferenceTypeConverter<IPipelineIndexColumn, SPipelineIndexColumn>, IPipelineIndexColumnConverter
    {
        private readonly ILocalColumnReferenceConverter _columnReferenceConverter;

        public PipelineIndexColumnConverter(
            ILocalColumnReferenceConverter columnReferenceConverter)
        {
            _columnReferenceConverter = columnReferenceConverter;
        }

        protected override SPipelineIndexColumn ToSerializationModelWhenNotNull(IPipelineIndexColumn domainModel)
        {
            return new SPipelineIndexColumn
            {
                Id = domainModel.Id,
                Column = _columnReferenceConverter.ToSerializationModel(domainModel.Column)
            };
        }

        protected override IPipelineIndexColumn ToDomainModelWhenNotNull(SPipelineIndexColumn serializationModel)
        {
            // The raw serialized Id is wrapped in PipelineIndexColumnId here, while serialization
            // copies domainModel.Id as it is. The column reference goes back through the same
            // converter used on the way out.
            return new PipelineIndexColumn(
                new PipelineIndexColumnId(serializationModel.Id),
                _columnReferenceConverter.ToDomainModel(serializationModel.Column));
        }
    }
}
