namespace ObmeDor.Serialization.Converters;

using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.Serialization;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;

/// <summary>
/// Converts KeyValuePair<ColumnId, IColumnAnalytics>? to and from its serialization model SColumnAnalytics; implemented by <see cref="ColumnAnalyticsConverter"/>.
/// </summary>
public interface IColumnAnalyticsConverter : ISerializationConverter<KeyValuePair<ColumnId, IColumnAnalytics>?, SColumnAnalytics>
{
}
