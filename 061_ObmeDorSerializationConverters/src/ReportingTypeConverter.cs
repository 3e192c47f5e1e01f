/*
 * Maps ReportingType values to and from the serialization enum SAttributeType by calling
 * EnumTypeHelper.ConvertByName in each direction; the class holds no state and is registered as a
 * single instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof (IReportingTypeConverter)])]
    public class ReportingTypeConverter : IReportingTypeConverter
    {
        public ReportingType ToDomainModel(SAttributeType serializationModel)
        {
            return EnumTypeHelper.ConvertByName<ReportingType>(serializationModel);
        }

        public SAttributeType ToSerializationModel(ReportingType domainModel)
        {
            return EnumTypeHelper.ConvertByName<SAttributeType>(domainModel);
        }
    }
}
