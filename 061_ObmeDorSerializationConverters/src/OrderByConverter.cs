/*
 * Converts sort order values between the serialization enum and the domain enum, each direction
 * delegating to EnumTypeHelper.ConvertByName with the target enum as type argument.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;


using ObmeDor.SerializationModel;
using ObmeDor.Core.Analytics;
using Pelvazo.Text;

[SingleInstance(As = new[] { typeof (IOrderByConverter) })]
public class OrderByConverter : IOrderByConverter {
    public OrderBy ToDomainModel (SOrderBy serializationModel) {
        return EnumTypeHelper.ConvertByName<OrderBy> (serializationModel);
    }

    public SOrderBy ToSerializationModel (OrderBy domainModel) {
        return EnumTypeHelper.ConvertByName<SOrderBy> (domainModel);
    }
}
