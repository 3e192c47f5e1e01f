using System.Collections.Generic;

namespace GarmeFen.Resources.CellSets;

/// <summary>
/// <para>This class provides an implementation of
/// <see cref="LinearPivotTableDimensions"/> that returns the widths of columns in a
/// <see cref="PivotTableDimensions"/> instance as its <see cref="CellSizes"/> and provides
/// read-write access to the row header total width and the table border width.</para>
/// </summary>
public class ColumnPivotTableDimensions : LinearPivotTableDimensions {

	/// <summary>
	/// Read on every access, never cached; must not be null, as nothing checks it before first use.
	/// </summary>
	private PivotTableDimensions dimensions;

	/// <summary>
	/// <para>Create a <see cref="ColumnPivotTableDimensions"/> instance that provides access to
	/// details of the column sizes in the specified <see cref="PivotTableDimensions"/>
	/// instance.</para>
	/// </summary>
	/// <param name="dimensions"><para>The <see cref="PivotTableDimensions"/> instance whose
	/// <see cref="PivotTableDimensions.CellOuterWidths"/>, 
	/// <see cref="PivotTableDimensions.RowHeadersTotalOuterWidth"/> and
	/// <see cref="PivotTableDimensions.TableBorderWidth"/> properties are to be provided by
	/// this <see cref="ColumnPivotTableDimensions"/>.</para></param>
	public ColumnPivotTableDimensions(PivotTableDimensions dimensions) {
		this.dimensions = dimensions;
	}

	public override List<float> CellSizes {
		get { return dimensions.CellOuterWidths; }
	}

	/// <summary>
	/// Along the column axis the header block is the row headers, so their total width is the
	/// header size.
	/// </summary>
	public override float TotalHeadersSize {
		get { return dimensions.RowHeadersTotalOuterWidth; }
		set { dimensions.RowHeadersTotalOuterWidth = value; }
	}

	/// <summary>
	/// Setters write into the held dimensions, not into this adapter.
	/// </summary>
	public override float TableBorderSize {
		get { return dimensions.TableBorderWidth; }
		set { dimensions.TableBorderWidth = value; }
	}
}
