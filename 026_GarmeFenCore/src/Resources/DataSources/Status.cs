using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Exported to TypeScript, so renaming a member breaks client code.
/// </summary>
[TypeScriptEnum("Pelvazo.DataSources")]
public enum Status
{
	Pass,
	Warning,
	Fail,
	// Appended (the database setup's connection check: passed, with something to point out).
	Notice,
}
