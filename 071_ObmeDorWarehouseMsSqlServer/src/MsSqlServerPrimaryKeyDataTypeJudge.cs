/*
 * Caps string key types at length 450 and binary key types at length 900, and leaves every other
 * type as it is. A type counts as valid only when capping leaves it unchanged.
 */
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Relational;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerPrimaryKeyDataTypeJudge : IPrimaryKeyDataTypeJudge
    {
        const int MaxStringKeyLength = 450;
        const int MaxBinaryKeyLength = 900;

        public string MessageDetail => MsSqlServerWarehouseText.InvalidPrimaryKeyDataType;
        /// <summary>
        /// For example, a string of length 500 maps to a new string type of length 450, which is
        /// not equal to the original, so it is invalid.
        /// </summary>
        public bool IsValidDataTypeForPrimaryKey(DataType dataType) => GetValidDataTypeForPrimaryKey(dataType).Equals(dataType);
        public DataType GetValidDataTypeForPrimaryKey(DataType dataType) => dataType.Match(
            integer => dataType,
            str => str.Length <= MaxStringKeyLength ? dataType : new StringDataType(MaxStringKeyLength),
            date => dataType,
            numeric => dataType, 
            binary => binary.Length <= MaxBinaryKeyLength ? dataType : new BinaryDataType(MaxBinaryKeyLength), 
            boolean => dataType, 
            dateTime => dataType, 
            picklist => picklist);
    }
}
