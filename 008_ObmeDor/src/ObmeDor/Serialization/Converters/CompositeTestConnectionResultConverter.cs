/*
 * Serializes a composite test-connection result as a plain list of single results. Each element
 * goes through the injected ITestConnectionResultConverter in both directions.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(ICompositeTestConnectionResultConverter) })]
public class CompositeTestConnectionResultConverter
    : ReferenceTypeConverter<CompositeTestConnectionResult, IList<STestConnectionResult>>,
      ICompositeTestConnectionResultConverter
{
    private readonly ITestConnectionResultConverter _testConnectionResultConverter;

    public CompositeTestConnectionResultConverter(ITestConnectionResultConverter testConnectionResultConverter) =>
        _testConnectionResultConverter = testConnectionResultConverter;

    // The list keeps the order of Results. A null entry stays null, because the inner converter
    // maps null to null.
    protected override IList<STestConnectionResult> ToSerializationModelWhenNotNull(
        CompositeTestConnectionResult domainModel)
        => domainModel.Results.Select(r => _testConnectionResultConverter.ToSerializationModel(r)).ToList();

    // The converted elements reach the constructor as a sequence, not as a list.
    protected override CompositeTestConnectionResult ToDomainModelWhenNotNull(
        IList<STestConnectionResult> serializationModel) =>
        new(serializationModel.Select(r => _testConnectionResultConverter.ToDomainModel(r)));
}
