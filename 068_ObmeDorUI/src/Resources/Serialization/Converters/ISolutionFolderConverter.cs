using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts ISolutionFolderState to and from its serialization model SSolutionFolder; implemented by SolutionFolderConverter.
    /// </summary>
    public interface ISolutionFolderConverter : ISerializationConverter<ISolutionFolderState, SSolutionFolder>
    {
    }
}
