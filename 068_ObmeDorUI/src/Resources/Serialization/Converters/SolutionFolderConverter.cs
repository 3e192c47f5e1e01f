/*
 * Converts solution folder state to and from its serialized form, which stores only the time zone
 * id as text.
 */
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Resources.Serialization.Converters;

public class SolutionFolderConverter :
    ReferenceTypeConverter<ISolutionFolderState, SSolutionFolder>,
    ISolutionFolderConverter
{
    /// <summary>
    /// The id is cast first to TypedString and then to string, so the stored value is its plain
    /// text.
    /// </summary>
    protected override SSolutionFolder ToSerializationModelWhenNotNull(ISolutionFolderState domainModel)
        => new()
        {
            TimeZoneId = (string)(TypedString)domainModel.TimeZoneId
        };

    /// <summary>
    /// The text is wrapped back into a GarmeFen.Core.BclTimeZoneId, which is the only value the new
    /// state is given.
    /// </summary>
    protected override ISolutionFolderState ToDomainModelWhenNotNull(SSolutionFolder serializationModel)
        => new SolutionFolderState(new GarmeFen.Core.BclTimeZoneId(serializationModel.TimeZoneId));
}
