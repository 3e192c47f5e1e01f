namespace ObmeDor.Serialization.Converters;

using System;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ModelProcessOptions to and from its serialization model SModelProcessOptions; implemented by <see cref="ModelProcessOptionsConverter"/>.
/// </summary>
public interface IModelProcessOptionsConverter : ISerializationConverter<ModelProcessOptions, SModelProcessOptions>
{
}
