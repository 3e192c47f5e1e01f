/*
 * Converts a single test-connection result to and from its serialization model. Key and Message
 * are copied, and the result type goes between ActionResultType and SActionResultType through
 * EnumTypeHelper.ConvertByName.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.Core.Actions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

[SingleInstance(As = new[] { typeof(ITestConnectionResultConverter) })]
public class TestConnectionResultConverter
    : ReferenceTypeConverter<TestConnectionResult, STestConnectionResult>, ITestConnectionResultConverter
{
    protected override STestConnectionResult ToSerializationModelWhenNotNull(TestConnectionResult domainModel)
        => new()
        {
            Key = domainModel.Key,
            Message = domainModel.Message,
            Type = EnumTypeHelper.ConvertByName<SActionResultType>(domainModel.ResultType)
        };

    // The constructor takes the type first, then Key, then Message, which differs from the
    // property order above.
    protected override TestConnectionResult ToDomainModelWhenNotNull(STestConnectionResult serializationModel) =>
        new(EnumTypeHelper.ConvertByName<ActionResultType>(serializationModel.Type), serializationModel.Key,
            serializationModel.Message);
}
