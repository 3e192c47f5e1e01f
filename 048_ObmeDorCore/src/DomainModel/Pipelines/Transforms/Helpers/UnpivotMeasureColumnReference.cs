using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

/// <summary>
/// References a measure column from UnpivotSettings.
/// </summary>
public record UnpivotMeasureColumnReference(ColumnId ColumnId, string Name)
{
	/// <summary>
	/// Gets the latest (resolved) column reference to publish in ColumnsConvention.
	/// If the column has been renamed, returns the updated reference; otherwise returns this.
	/// </summary>
	public UnpivotMeasureColumnReference GetLatestReference(UnpivotSettings unpivotSettings)
	{
		UnpivotMeasureColumnSettings? columnSettings = unpivotSettings.GetMeasureColumnSettings(this.ColumnId);
		if (columnSettings is null)
		{
			// No settings match this column; publish it unchanged.
			return this;
		}

		// Both id and display name come from the settings, so a rename may change the published
		// column identity too.
		return new UnpivotMeasureColumnReference(columnSettings.OutputColumnId, (string)columnSettings.Name.Display);
	}
}
