/*
 * Maps the timestamp comparison operator between its domain enum and its serialized enum. Both
 * directions delegate to EnumTypeHelper.ConvertByName, with the target enum given as the generic
 * argument and no mapping table of its own.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof(ITimestampComparisonOperatorConverter)])]
    public class TimestampComparisonOperatorConverter : ITimestampComparisonOperatorConverter
    {
        public STimestampComparisonOperator ToSerializationModel(TimestampComparisonOperator domainModel)
        {
            return EnumTypeHelper.ConvertByName<STimestampComparisonOperator>(domainModel);
        }

        public TimestampComparisonOperator ToDomainModel(STimestampComparisonOperator serializationModel)
        {
            return EnumTypeHelper.ConvertByName<TimestampComparisonOperator>(serializationModel);
        }
    }
}
