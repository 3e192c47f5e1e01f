/*
 * Translates pipeline error modes between the domain and serialization enums with the
 * ConvertByText extension, whose type arguments name the source enum first and the target second;
 * the two methods differ only in that order.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;


using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

[SingleInstance(As = new []  {typeof(IPipelineErrorModeConverter)})]
public class PipelineErrorModeConverter : IPipelineErrorModeConverter {
    public SPipelineErrorMode ToSerializationModel (PipelineErrorMode domainModel) {
        return domainModel.ConvertByText<PipelineErrorMode, SPipelineErrorMode> ();
    }

    public PipelineErrorMode ToDomainModel (SPipelineErrorMode serializationModel) {
        return serializationModel.ConvertByText<SPipelineErrorMode, PipelineErrorMode> ();
    }
}
