/*
 * Exposes two column translation sets, captions and descriptions, as read-only properties of the
 * same type.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Serialization.Converters
{
    public interface IColumnTranslationsWrapper
    {
        ObmeDor.Core.DomainModel.Pipelines.IColumnTranslations Captions { get; }
        ObmeDor.Core.DomainModel.Pipelines.IColumnTranslations Descriptions { get; }
    }
}
