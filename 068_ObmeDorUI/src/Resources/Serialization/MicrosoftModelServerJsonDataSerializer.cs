/*
 * Maps IModelServer to and from SModelServer for the JSON serializer base class, handing both
 * directions to a converter resolved from the shared serialization container.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources.Serialization.Converters;

namespace ObmeDor.UI.Resources.Serialization
{
  public class MicrosoftModelServerJsonDataSerializer : SerializationModelJsonDataSerializer<IModelServer, SModelServer>
  {
    private readonly IModelServerConverter _converter;

    /// <summary>
    /// The private constructor makes this the only instance. If the container can't resolve the
    /// converter at type initialization, a TypeInitializationException is thrown.
    /// </summary>
    public static readonly MicrosoftModelServerJsonDataSerializer Instance = new MicrosoftModelServerJsonDataSerializer();

    private MicrosoftModelServerJsonDataSerializer()
    {
      _converter = SerializationContainer.Container.Resolve<IModelServerConverter>();
    }

    protected override SModelServer ConvertToSerializationModel(IModelServer data)
    {
      return _converter.ToSerializationModel(data);
    }

    protected override IModelServer ConvertToDomainModel(SModelServer settings)
    {
      return _converter.ToDomainModel(settings);
    }
  }
}
