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
	// A Power Pivot / Power BI model served over XMLA (030's AmoDataManager, 028's DimensionTreePresenter); appended.
	PowerPivot,
	// A relational (SQL) source, which has no cube roles (028's ResourcePane); appended.
	Relational,
	// Another version's engine, for which 048's ProcessJobFactory builds no reporting-calculation sync; appended.
	Abcova,
}
