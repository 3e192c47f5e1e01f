using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Identifies the type of semantic layer represented by a resource.
/// </summary>
[TypeScriptEnum("Pelvazo.DataSources")]
[LocalizableEnum(typeof(CoreResourceText))]
public enum SemanticLayerType
{
	/// <summary>
	/// A multidimensional (SSAS OLAP) semantic layer.
	/// </summary>
	Multidimensional,

	/// <summary>
	/// A tabular (SSAS Tabular) semantic layer.
	/// </summary>
	Tabular,

	/// <summary>
	/// A semantic layer stored and queried in a storage-agnostic way,
	/// independent of the backend storage engine.
	/// </summary>
	Agnostic
}
