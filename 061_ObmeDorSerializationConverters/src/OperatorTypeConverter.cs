/*
 * Converts operator types between the domain enum and the serialization enum in both directions,
 * each direction handing the value to EnumTypeHelper.ConvertByName with the target enum as its
 * type argument.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;


using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

[SingleInstance(As = new[] { typeof (IOperatorTypeConverter) })]
public class OperatorTypeConverter : IOperatorTypeConverter {
    public SOperatorType ToSerializationModel (OperatorType domainModel) {
        return EnumTypeHelper.ConvertByName<SOperatorType> (domainModel);
    }

    public OperatorType ToDomainModel (SOperatorType serializationModel) {
        return EnumTypeHelper.ConvertByName<OperatorType> (serializationModel);
    }
}
