namespace ObmeDor.Serialization.Converters;

using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ILookupSettings to and from its serialization model SLookup; implemented by <see cref="LookupSettingsConverter"/>.
/// </summary>
public interface ILookupSettingsConverter : ISerializationConverter<ILookupSettings, SLookup>
{
}
