using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.DataSource;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IProcessScriptPipelineReferenceState to and from its serialization model SProcessScriptPipelineReference; implemented by ProcessScriptPipelineReferenceConverter.
    /// </summary>
    public interface IProcessScriptPipelineReferenceConverter : ISerializationConverter<IProcessScriptPipelineReferenceState, SProcessScriptPipelineReference>
    {
    }
}
