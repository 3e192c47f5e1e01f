using System.Collections.Immutable;
using System.Linq;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IAdditionalPipeline to and from its serialization model SAdditionalPipeline; implemented by AdditionalPipelineConverter.
    /// </summary>
    public interface IAdditionalPipelineConverter : ISerializationConverter<IAdditionalPipeline, SAdditionalPipeline>
    {
    }
}
