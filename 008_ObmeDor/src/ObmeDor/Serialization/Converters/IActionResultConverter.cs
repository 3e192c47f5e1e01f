namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Actions;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ActionResult to and from its serialization model SActionResult; implemented by <see cref="ActionResultConverter"/>.
/// </summary>
public interface IActionResultConverter : ISerializationConverter<ActionResult, SActionResult>
{
}
