/*
 * Judges whether a data type suits a primary key, and offers a valid replacement type and a
 * message detail.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IPrimaryKeyDataTypeJudge
{
    string MessageDetail { get; }

    bool IsValidDataTypeForPrimaryKey( DataType dataType );

    DataType GetValidDataTypeForPrimaryKey( DataType dataType );
}
