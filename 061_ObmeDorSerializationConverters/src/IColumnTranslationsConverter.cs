namespace ObmeDor.Serialization.Converters;

using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IColumnTranslationsWrapper to and from its serialization model SColumnTranslations; implemented by <see cref="ColumnTranslationsConverter"/>.
/// </summary>
public interface IColumnTranslationsConverter : ISerializationConverter<IColumnTranslationsWrapper, SColumnTranslations>
{
}
