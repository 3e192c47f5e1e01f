/*
 * Maps SqlExpressionStatus to and from SSqlExpressionStatus with EnumTypeHelper.ConvertByName in
 * each direction, so the two enums are linked only through that helper; the class keeps no state
 * and is registered as a single instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof(ISqlExpressionStatusConverter)])]
    public class SqlExpressionStatusConverter : ISqlExpressionStatusConverter
    {
        public SqlExpressionStatus ToDomainModel(SSqlExpressionStatus serializationModel)
        {
            return EnumTypeHelper.ConvertByName<SqlExpressionStatus>(serializationModel);
        }

        public SSqlExpressionStatus ToSerializationModel(SqlExpressionStatus domainModel)
        {
            return EnumTypeHelper.ConvertByName<SSqlExpressionStatus>(domainModel);
        }
    }
}
