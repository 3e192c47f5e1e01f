/*
 * Gives the JSON serializer base class its two conversion hooks between IModelRoleState and SRole,
 * delegating both to a container-resolved role converter.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.Core.Security;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.Serialization.Converters;

namespace ObmeDor.UI.Resources.Serialization
{
  public class ModelRoleJsonDataSerializer : SerializationModelJsonDataSerializer<IModelRoleState, SRole>
  {
    private readonly IModelRoleConverter _converter;

    /// <summary>
    /// This is the sole instance. The converter is resolved during type initialization, so the
    /// container must be ready first.
    /// </summary>
    public static readonly ModelRoleJsonDataSerializer Instance = new ModelRoleJsonDataSerializer();

    private ModelRoleJsonDataSerializer()
    {
      _converter = SerializationContainer.Container.Resolve<IModelRoleConverter>();
    }

    protected override SRole ConvertToSerializationModel(IModelRoleState data)
    {
      return _converter.ToSerializationModel(data);
    }

    protected override IModelRoleState ConvertToDomainModel(SRole settings)
    {
      return _converter.ToDomainModel(settings);
    }
  }
}
