/*
 * Converts a pipeline table schema by converting each column with the injected column converter,
 * keeping column order in both directions.
 */
namespace ObmeDor.Serialization.Converters;

using System.Linq;

using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SerializationModel;

[SingleInstance (As = new[] { typeof (IPipelineTableSchemaConverter) })]
public class PipelineTableSchemaConverter : ReferenceTypeConverter<PipelineTableSchema, SPipelineTableSchema>, IPipelineTableSchemaConverter {
    public PipelineTableSchemaConverter (IColumnConverter columnConverter) {
        _columnConverter = columnConverter;
    }

    private readonly IColumnConverter _columnConverter;

    protected override SPipelineTableSchema ToSerializationModelWhenNotNull (PipelineTableSchema domainModel) {
        return new SPipelineTableSchema {
            Columns = domainModel.Columns
                .Select (c => _columnConverter.ToSerializationModel (c))
                .ToList ()
        };
    }

    protected override PipelineTableSchema ToDomainModelWhenNotNull (SPipelineTableSchema serializationModel) {
        // The columns are passed as a deferred Select, so each column is converted only when the
        // constructor or later code enumerates the sequence, unlike the save path which builds a
        // List at once.
        return new PipelineTableSchema (serializationModel.Columns
                .Select (c => _columnConverter.ToDomainModel (c)))
                
            ;
    }
}
