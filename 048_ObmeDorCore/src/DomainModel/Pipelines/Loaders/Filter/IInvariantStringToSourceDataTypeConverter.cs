/*
 * Declares conversions from an invariant string to a source value, either for a supplied source
 * data type or as a string value, and back from a source value to a string, with all inputs and
 * results marked non-null.
 */
using JetBrains.Annotations;
using ObmeDor.DataSource.DataTypes;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    public interface IInvariantStringToSourceDataTypeConverter
    {
        [NotNull]
        ISourceValue ConvertValue([NotNull] ISourceDataType dataType, [NotNull] string invariantValue);

        [NotNull]
        StringSourceValue ConvertValue([NotNull] string invariantValue);

        [NotNull]
        string ToInvariantString<T>([NotNull] ISourceValue value) where T : ISourceDataType;
    }
}
