using System.Linq;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IMergeState to and from its serialization model SMerge; implemented by MergeConverter.
    /// </summary>
    public interface IMergeConverter : ISerializationConverter<IMergeState, SMerge>
    {
    }
}
