using GarmeFen.Core.Copilot;

namespace GarmeFen.Core.Resources.Serialization;

/// <summary>
/// Provides JSON schema extensions for resource copilot support.
/// </summary>
public interface IJsonSchemaConverter
{
	/// <summary>
	/// Calls back into getSchema for nested types.
	/// </summary>
	CopilotJsonSchema GetJsonSchema(CopilotJsonSchemaFactory getSchema);
}
