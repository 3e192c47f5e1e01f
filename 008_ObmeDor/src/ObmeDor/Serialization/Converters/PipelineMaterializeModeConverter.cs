/*
 * Maps each pipeline materialization mode to the same-named member of the serialization enum and
 * back. It implements its interface directly rather than deriving from ReferenceTypeConverter,
 * because that base requires class types and these are enums.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(IPipelineMaterializeModeConverter) })]
public class PipelineMaterializeModeConverter : IPipelineMaterializeModeConverter
{
    // An enum variable can hold any integer cast to it, so values outside the five named members
    // throw ArgumentOutOfRangeException. A member added to either enum must be added to both
    // switches, or it throws here.
    public SPipelineMaterializationMode ToSerializationModel(PipelineMaterializationMode domainModel) =>
        domainModel switch
        {
            PipelineMaterializationMode.Auto => SPipelineMaterializationMode.Auto,
            PipelineMaterializationMode.View => SPipelineMaterializationMode.View,
            PipelineMaterializationMode.Table => SPipelineMaterializationMode.Table,
            PipelineMaterializationMode.OptimizedForReporting => SPipelineMaterializationMode
                .OptimizedForReporting,
            PipelineMaterializationMode.TrackChanges => SPipelineMaterializationMode
                .TrackChanges,
            _ => throw new ArgumentOutOfRangeException(nameof(domainModel), domainModel, null)
        };

    // Mirrors the switch above. Keep the two in step so that a mode survives a round trip
    // unchanged.
    public PipelineMaterializationMode ToDomainModel(SPipelineMaterializationMode serializationModel) =>
        serializationModel switch
        {
            SPipelineMaterializationMode.Auto => PipelineMaterializationMode.Auto,
            SPipelineMaterializationMode.View => PipelineMaterializationMode.View,
            SPipelineMaterializationMode.Table => PipelineMaterializationMode.Table,
            SPipelineMaterializationMode.OptimizedForReporting => PipelineMaterializationMode
                .OptimizedForReporting,
            SPipelineMaterializationMode.TrackChanges => PipelineMaterializationMode
                .TrackChanges,
            _ => throw new ArgumentOutOfRangeException(nameof(serializationModel), serializationModel, null)
        };
}
