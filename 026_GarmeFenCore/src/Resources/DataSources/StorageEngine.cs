using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// Exported to TypeScript and localized, so member names are part of the client contract.
/// </summary>
[TypeScriptEnum("Pelvazo.DataSources")]
[LocalizableEnum(typeof(CoreResourceText))]
public enum StorageEngine
{
	None,
	Ssas,
	Tabular,
	Vertica,
}
