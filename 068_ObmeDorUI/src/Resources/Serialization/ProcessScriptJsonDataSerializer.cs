/*
 * Supplies the JSON serializer base class with conversions between IMutableProcessScriptState and
 * SProcessScript, using the container-resolved mutable process script converter in both
 * directions.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization
{
  public class ProcessScriptJsonDataSerializer : SerializationModelJsonDataSerializer<IMutableProcessScriptState, SProcessScript>
  {
    private readonly IMutableProcessScriptConverter _converter;

    /// <summary>
    /// This is the only instance. Resolution happens during type initialization, so a missing
    /// registration fails on first use of the type.
    /// </summary>
    public static readonly ProcessScriptJsonDataSerializer Instance = new ProcessScriptJsonDataSerializer();

    private ProcessScriptJsonDataSerializer()
    {
      _converter = SerializationContainer.Container.Resolve<IMutableProcessScriptConverter>();
    }

    protected override SProcessScript ConvertToSerializationModel(IMutableProcessScriptState data)
    {
      return _converter.ToSerializationModel(data);
    }

    protected override IMutableProcessScriptState ConvertToDomainModel(SProcessScript settings)
    {
      return _converter.ToDomainModel(settings);
    }
  }
}
