namespace ObmeDor.Serialization.Converters;

using Autofac;
using System.Linq;
using Pelvazo.Text;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;
using ObmeDor.DataSource.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

/// <summary>
/// Converts ScheduledProcessOptions to and from its serialization model SProcessOptions; implemented by <see cref="ScheduledProcessOptionsConverter"/>.
/// </summary>
public interface IScheduledProcessOptionsConverter : ISerializationConverter<ScheduledProcessOptions, SProcessOptions>
{
}
