/*
 * Holds a data entry loader's state: its grid of entered cells, the column list, override settings
 * and the default and quick incremental load types, with the data info, primary key column and
 * keys passed to the base LoaderState.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[NoAutomaticRegistration]
public class FromDataEntryLoaderState : LoaderState
{
	/// <summary>
	/// A plain object created once per state, which callers can use with lock statements.
	/// </summary>
	public object PreviewTableLock { get; } = new();

	#region Constructors

	/// <summary>
	/// Starts with one string column named Data and one row holding a single EmptyCell, so the grid
	/// is one by one and matches the column list.
	/// </summary>
	public FromDataEntryLoaderState()
	{
		Data = new DataEntryCell[1][];
		Data[0] = new DataEntryCell[1] { new EmptyCell() };
		Columns = new List<DataEntryColumn>(1) { new(ColumnId.New(), "Data", StringDataType.Default) };
		OverrideSettings = new FromSourceLoaderOverrideSettings();
	}

	public FromDataEntryLoaderState(
		DataEntryCell[][] data,
		List<DataEntryColumn> columns,
		FromSourceLoaderOverrideSettings overrideSettings,
		IncrementalLoadType defaultIncrementalType,
		IncrementalLoadType quickIncrementalType,
		Steps.IStepDataInfo dataInfo,
		ILocalColumnReference primaryKeyColumn,
		IEnumerable<ILocalColumnReference> keys)
		: base(dataInfo, primaryKeyColumn, keys)
	{
		Data = data;
		Columns = columns;
		OverrideSettings = overrideSettings;
		DefaultIncrementalType = defaultIncrementalType;
		QuickIncrementalType = quickIncrementalType;
	}
	#endregion

	#region Properties

	public DataEntryCell[][] Data { get; set; }
	public List<DataEntryColumn> Columns { get; set; }

	public FromSourceLoaderOverrideSettings OverrideSettings { get; }
	public IncrementalLoadType DefaultIncrementalType { get; set; }
	public IncrementalLoadType QuickIncrementalType { get; set; }

	#endregion
}
