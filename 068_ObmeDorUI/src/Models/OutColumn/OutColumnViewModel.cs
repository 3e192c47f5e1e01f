/*
 * Abstract base for output-column view models. It keeps the column along with stores for
 * translations and notes. The column's id, parent id and tooltip override are read straight from
 * the column. Description and Note reads and writes go to those stores, keyed by the column's id.
 * Subclasses supply the name, the database-name override, the data type and the kind.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Shared;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.UI.Models.OutColumn;

/// <summary>
/// This base class helps make OutColumn view models easier to create.
/// </summary>
[UsedInTypeScript]
public abstract class OutColumnViewModel : IOutColumnViewModel
{
	private readonly IColumnTranslations _columnDescriptions;
	private readonly IColumnNotes _columnNotes;
	protected readonly IColumn Column;

	protected OutColumnViewModel (
		IColumnTranslations columnDescriptions
		, IColumnNotes columnNotes
		, IColumn column
		)
	{
		_columnDescriptions = columnDescriptions;
		_columnNotes = columnNotes;
		Column = column;
	}

	public abstract string Name { get; set; }

	[CanBeNull]
	public abstract string OverriddenDatabaseName { get; set; }
	public abstract bool OverrideDatabaseName { get; set; }

	public Maybe<TooltipOverride> TooltipOverride => Column.TooltipOverride;

	public string Id => Column.Id.Value;

	/// <summary>
	/// Gives null when the column has no parent id, where an unguarded Value read would throw.
	/// </summary>
	public string ParentColumnId => Column.ParentColumnId?.Value;

	public abstract DataTypeViewModel DataType { get; set; }

	public abstract void SetDataType (DataType dataType);

	public string Description
	{
		get => _columnDescriptions.GetMasterTranslation(Column.Id);
		set => _columnDescriptions.SetMasterTranslation(Column.Id, value);
	}
		
	public string Note
	{
		get => _columnNotes.GetNote(Column.Id);
		set => _columnNotes.SetNote(Column.Id, value);
	}

	public abstract ColumnSettingsType Kind { get; }
}
