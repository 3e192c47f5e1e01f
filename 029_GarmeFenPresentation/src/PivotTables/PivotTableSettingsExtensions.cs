/*
 * Reads single PivotTableSettings flags with Enum.HasFlag; each method is true when every bit of
 * its named flag is set in the value, regardless of other flags. The pivot-table code uses them to
 * decide which header regions to build, whether expanded row headers take a depth slot, and
 * whether the level gradient applies.
 */
namespace GarmeFen.Presentation.PivotTables
{
	public static class PivotTableSettingsExtensions
	{
		public static bool IncludeColumnHeaders(this PivotTableSettings settings)
		{
			return settings.HasFlag(PivotTableSettings.IncludeColumnHeaders);
		}

		public static bool IncludeRowHeaders(this PivotTableSettings settings)
		{
			return settings.HasFlag(PivotTableSettings.IncludeRowHeaders);
		}

		public static bool ExcludeExpandedHeaders(this PivotTableSettings settings)
		{
			return settings.HasFlag(PivotTableSettings.ExcludeExpandedHeaders);
		}

		public static bool IsMemberLevelGradientEnabled(this PivotTableSettings settings)
		{
			return settings.HasFlag(PivotTableSettings.MemberLevelGradient);
		}

		public static bool HasFreezePanes(this PivotTableSettings settings)
		{
			return settings.HasFlag(PivotTableSettings.FreezePanes);
		}

		public static bool IncludeAnnotations(this PivotTableSettings settings)
		{
			return settings.HasFlag(PivotTableSettings.IncludeAnnotations);
		}

		public static bool IsStyled(this PivotTableSettings settings)
		{
			return settings.HasFlag(PivotTableSettings.Styled);
		}
	}
}
