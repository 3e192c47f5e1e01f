namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(IPipelineMaterializeModeConverter) })]
public class PipelineMaterializeModeConverter : IPipelineMaterializeModeConverter
{
    // Each mode maps one to one. A new domain mode needs a case here, or it throws instead of
    // being stored.
    public SPipelineMaterializationMode ToSerializationModel(PipelineMaterializationMode domainModel) =>
        domainModel switch
        {
            PipelineMaterializationMode.CompleteData => SPipelineMaterializationMode.CompleteData,
            PipelineMaterializationMode.TransformationOnly => SPipelineMaterializationMode.TransformationOnly,
            PipelineMaterializationMode.SqlWithTopFilter => SPipelineMaterializationMode.SqlWithTopFilter,
            PipelineMaterializationMode.CompleteDataThenSqlWithTopFilter => SPipelineMaterializationMode
                .CompleteDataThenSqlWithTopFilter,
            PipelineMaterializationMode.CompleteDataIfPossibleWithWarning => SPipelineMaterializationMode
                .CompleteDataIfPossibleWithWarning,
            _ => throw new ArgumentOutOfRangeException(nameof(domainModel), domainModel, null)
        };

    // Stored values are checked against an explicit list, so an unknown number read from storage
    // throws instead of being cast silently.
    public PipelineMaterializationMode ToDomainModel(SPipelineMaterializationMode serializationModel) =>
        serializationModel switch
        {
            SPipelineMaterializationMode.CompleteData => PipelineMaterializationMode.CompleteData,
            SPipelineMaterializationMode.TransformationOnly => PipelineMaterializationMode.TransformationOnly,
            SPipelineMaterializationMode.SqlWithTopFilter => PipelineMaterializationMode.SqlWithTopFilter,
            SPipelineMaterializationMode.CompleteDataThenSqlWithTopFilter => PipelineMaterializationMode
                .CompleteDataThenSqlWithTopFilter,
            SPipelineMaterializationMode.CompleteDataIfPossibleWithWarning => PipelineMaterializationMode
                .CompleteDataIfPossibleWithWarning,
            _ => throw new ArgumentOutOfRangeException(nameof(serializationModel), serializationModel, null)
        };
}
