/*
 * Declares a check of whether two non-null source data types are compatible, answered as true or
 * false.
 */
using JetBrains.Annotations;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    public interface ISourceDataTypeCompatibilityChecker
    {
        public bool AreCompatible([NotNull] ISourceDataType dataType, [NotNull] ISourceDataType otherDataType);
    }
}
