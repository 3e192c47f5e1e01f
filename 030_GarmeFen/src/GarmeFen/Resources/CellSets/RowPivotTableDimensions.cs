using System.Collections.Generic;

namespace GarmeFen.Resources.CellSets;

/// <summary>
/// <para>This class provides an implementation of
/// <see cref="LinearPivotTableDimensions"/> that returns the heights of rows in a
/// <see cref="PivotTableDimensions"/> instance as its <see cref="CellSizes"/> and provides
/// read-write access to the column header total height and the table border height.</para>
/// </summary>
public class RowPivotTableDimensions : LinearPivotTableDimensions {

	/// <summary>
	/// Read on every access, never cached; must not be null, as nothing checks it before first use.
	/// </summary>
	private PivotTableDimensions dimensions;

	/// <summary>
	/// <para>Create a <see cref="RowPivotTableDimensions"/> instance that provides access to
	/// details of the row sizes in the specified <see cref="PivotTableDimensions"/> instance.</para>
	/// </summary>
	/// <param name="dimensions"><para>The <see cref="PivotTableDimensions"/> instance whose
	/// <see cref="PivotTableDimensions.CellOuterHeights"/>, 
	/// <see cref="PivotTableDimensions.ColumnHeadersTotalOuterHeight"/> and
	/// <see cref="PivotTableDimensions.TableBorderHeight"/> properties are to be provided by
	/// this <see cref="RowPivotTableDimensions"/>.</para></param>
	public RowPivotTableDimensions(PivotTableDimensions dimensions) {
		this.dimensions = dimensions;
	}

	public override List<float> CellSizes {
		get { return dimensions.CellOuterHeights; }
	}

	/// <summary>
	/// Along the row axis the header block is the column headers, so their total height is the
	/// header size.
	/// </summary>
	public override float TotalHeadersSize {
		get { return dimensions.ColumnHeadersTotalOuterHeight; }
		set { dimensions.ColumnHeadersTotalOuterHeight = value; }
	}

	/// <summary>
	/// Setters write into the held dimensions, not into this adapter.
	/// </summary>
	public override float TableBorderSize {
		get { return dimensions.TableBorderHeight; }
		set { dimensions.TableBorderHeight = value; }
	}
}
