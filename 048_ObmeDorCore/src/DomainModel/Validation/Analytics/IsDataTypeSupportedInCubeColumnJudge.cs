/*
 * Decides which data types a cube column can hold: every variant handled by DataType.Match is
 * accepted except binary. It is registered with Autofac as a single instance exposed as
 * IIsDataTypeSupportedInCubeColumnJudge.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    [SingleInstance(As = new[] { typeof(IIsDataTypeSupportedInCubeColumnJudge) })]
    public class IsDataTypeSupportedInCubeColumnJudge : IIsDataTypeSupportedInCubeColumnJudge
    {
        public bool IsValidDataType(DataType dataType)
        {
            // Match takes one handler per variant, and only the binary handler returns false.
            return dataType.Match(integerDataType => true,
                                  stringDataType => true,
                                  dateTimeDataType => true,
                                  numericDataType => true,
                                  binaryDataType => false,
                                  booleanDataType => true,
                                  dateDataType => true,
                                  picklistDataType => true);
        }
    }
}
