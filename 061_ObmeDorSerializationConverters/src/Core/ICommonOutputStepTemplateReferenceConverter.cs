namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ICommonOutputStepTemplateReferenceState to and from its serialization model STemplateReference; implemented by <see cref="CommonOutputStepTemplateReferenceConverter"/>.
/// </summary>
public interface ICommonOutputStepTemplateReferenceConverter : ISerializationConverter<ICommonOutputStepTemplateReferenceState, STemplateReference>
{
}
