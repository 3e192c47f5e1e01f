/*
 * Decides whether a relational data type may back a cube column.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    public interface IIsDataTypeSupportedInCubeColumnJudge
    {
        bool IsValidDataType(DataType dataType);
    }
}
