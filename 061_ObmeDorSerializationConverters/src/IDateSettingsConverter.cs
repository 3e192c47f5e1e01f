namespace ObmeDor.Serialization.Converters;

using NodaTime;
using ObmeDor.Core.Date;
using ObmeDor.SerializationModel;
using System;
using System.Globalization;
using System.Linq;
using Pelvazo.Text;
using GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Converts DateSettings to and from its serialization model SDateSettings; implemented by <see cref="DateSettingsConverter"/>.
/// </summary>
public interface IDateSettingsConverter : ISerializationConverter<DateSettings, SDateSettings>
{
}
