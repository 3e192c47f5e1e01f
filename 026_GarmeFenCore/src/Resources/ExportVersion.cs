/*
 * Versions passed to IImportExport.Export; Latest is first, so it is the default value 0.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources
{
	[TypeScriptEnum("Pelvazo")]
	public enum ExportVersion
	{
		Latest,
		V10_0,
		V10_1,
		V10_2,
        V2024_7
	}
}
