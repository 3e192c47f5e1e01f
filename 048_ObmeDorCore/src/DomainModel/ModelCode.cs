using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel;

/// <summary>
/// ModelCode type string for understanding.
/// </summary>
public class ModelCode : TypedString
{
	/// <summary>
	/// Adds nothing beyond TypedString; the value is handed to the base unchanged.
	/// </summary>
	public ModelCode(string value)
		: base(value) { }
}
