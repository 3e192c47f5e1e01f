namespace ObmeDor.Serialization.Converters;

using Autofac;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IRemoteColumnReference to and from its serialization model SColumnReference; implemented by <see cref="RemoteColumnReferenceConverter"/>.
/// </summary>
public interface IRemoteColumnReferenceConverter : ISerializationConverter<IRemoteColumnReference, SColumnReference>
{
}
