namespace ObmeDor.Serialization.Converters;

using System;
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;

/// <summary>
/// Converts ITabularDaxMeasureAnalytics to and from its serialization model STabularAnalytics; implemented by <see cref="TabularDaxMeasureAnalyticsConverter"/>.
/// </summary>
public interface ITabularDaxMeasureAnalyticsConverter : ISerializationConverter<ITabularDaxMeasureAnalytics, STabularAnalytics>
{
}
