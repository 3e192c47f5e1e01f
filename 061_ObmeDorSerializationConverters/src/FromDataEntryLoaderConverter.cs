/*
 * Converts a data-entry loader between its domain state and SFromDataEntryLoader in both
 * directions; the loader holds a grid of typed cells plus column definitions. Rows are mapped cell
 * by cell through the paired ConvertCell overloads, and columns through the paired ConvertColumn
 * overloads. Override settings, data info and key column references go to injected converters.
 * Default and quick incremental load types move between the domain and serialization enums through
 * ConvertByName. The class is registered as one shared Autofac instance, and its fields are set
 * only in the constructor.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using NodaTime;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using Pelvazo.Text;
using FromDataEntryLoaderState = ObmeDor.Core.DomainModel.Pipelines.Loaders.FromDataEntryLoaderState;

namespace ObmeDor.Serialization.Converters;

[SingleInstance(As = [typeof(IFromDataEntryLoaderConverter)])]
public class FromDataEntryLoaderConverter : ReferenceTypeConverter<FromDataEntryLoaderState, SFromDataEntryLoader>, IFromDataEntryLoaderConverter
{
	private IStepDataInfoConverter						stepDataInfoConverter;
	private IFromSourceLoaderOverrideSettingsConverter	overrideSettingsConverter;
	private ILocalColumnReferenceConverter				localColumnReferenceConverter;
	private IColumnDataTypeConverter				dataTypeConverter;

	public FromDataEntryLoaderConverter(IStepDataInfoConverter				  stepDataInfoConverter, 
										IFromSourceLoaderOverrideSettingsConverter overrideSettingsConverter,
										ILocalColumnReferenceConverter			  localColumnReferenceConverter,
										IColumnDataTypeConverter			  dataTypeConverter)
	{
		this.stepDataInfoConverter         = stepDataInfoConverter;
		this.overrideSettingsConverter     = overrideSettingsConverter;
		this.localColumnReferenceConverter = localColumnReferenceConverter;
		this.dataTypeConverter             = dataTypeConverter;
	}

	/// <summary>
	/// Data becomes a list of row lists that keeps row and cell order. Inside the lambdas, the
	/// method group ConvertCell resolves to the overload taking a DataEntryCell, chosen by argument
	/// type.
	/// </summary>
	protected override SFromDataEntryLoader ToSerializationModelWhenNotNull(FromDataEntryLoaderState domainModel)
	{
		var serializationModel = new SFromDataEntryLoader
		{
			Data	= domainModel.Data
							 .Select(r => r.Select(ConvertCell).ToList()).ToList(),
			Columns = domainModel.Columns
								 .Select(ConvertColumn).ToList(),
			OverrideSettings             = overrideSettingsConverter.ToSerializationModel(domainModel.OverrideSettings),
			DefaultIncrementalType       = domainModel.DefaultIncrementalType.ConvertByName<SIncrementalLoadType>(),
			QuickIncrementalType         = domainModel.QuickIncrementalType.ConvertByName<SIncrementalLoadType>()
		};

		serializationModel.DataInfo                     = stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo);
		serializationModel.PrimaryKeyColumnReference    = localColumnReferenceConverter.ToSerializationModel(domainModel.PrimaryKeyColumnReference);
		// Additional key references are converted one at a time into a list in their original
		// order; an empty sequence gives an empty list.
		serializationModel.AdditionalKeyReferences      = domainModel.AdditionalKeyColumnReferences.Select(k => localColumnReferenceConverter.ToSerializationModel(k)).ToList();
		
		return serializationModel;
	}

	protected override FromDataEntryLoaderState ToDomainModelWhenNotNull(SFromDataEntryLoader serializationModel)
	{
		// Rows come back as jagged arrays rather than lists. The ! operators only silence
		// nullability warnings and do not check for null. AdditionalKeyReferences is passed as a
		// deferred Select query, so each reference is converted only when FromDataEntryLoaderState
		// enumerates it, and again on every further enumeration.
		return new FromDataEntryLoaderState(serializationModel.Data
														.Select(r => r.Select(ConvertCell).ToArray()).ToArray(),
											serializationModel.Columns.Select(ConvertColumn).ToList(),
											overrideSettingsConverter.ToDomainModel(serializationModel.OverrideSettings!),
											serializationModel.DefaultIncrementalType.ConvertByName<IncrementalLoadType>(),
											serializationModel.QuickIncrementalType.ConvertByName<IncrementalLoadType>(),
											stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo!),
											localColumnReferenceConverter.ToDomainModel(serializationModel.PrimaryKeyColumnReference!),
											serializationModel.AdditionalKeyReferences.Select(k => localColumnReferenceConverter.ToDomainModel(k))
											);
	}

	/// <summary>
	/// Maps each of the seven cell kinds to an SDataEntryCell. Its Type tag tells which value field
	/// is filled, and the other value fields are left unset. For a date cell only year, month and
	/// day are copied: the NodaTime LocalDate becomes a DateTime at midnight with unspecified Kind.
	/// </summary>
	private static SDataEntryCell ConvertCell(DataEntryCell cell)
	{
		return cell.Match(stringCell => new SDataEntryCell
						  {
							  Type        = SDataEntryCellType.String,
							  StringValue = stringCell.Value
						  },
						  dateCell => new SDataEntryCell
						  {
							  Type      = SDataEntryCellType.Date,
							  DateValue = new DateTime(dateCell.Date.Year, dateCell.Date.Month, dateCell.Date.Day)
						  },
						  integerCell => new SDataEntryCell
						  {
							  Type        = SDataEntryCellType.Integer,
							  IntegerValue = integerCell.Value
						  },
						  numericCell => new SDataEntryCell
						  {
							  Type         = SDataEntryCellType.Numeric,
							  NumericValue = numericCell.Value
						  },
						  booleanCell => new SDataEntryCell
						  {
							  Type         = SDataEntryCellType.Boolean,
							  BooleanValue = booleanCell.Value
						  },
						  incompatibleCell => new SDataEntryCell
						  {
							  Type              = SDataEntryCellType.Incompatible,
							  IncompatibleValue = incompatibleCell.Value
						  },
						  emptyCell => new SDataEntryCell
						  {
							  Type = SDataEntryCellType.Empty
						  });
	}

	/// <summary>
	/// Reverses the mapping above by switching on the Type tag. For dates only Year, Month and Day
	/// are read, so any time of day in DateValue is dropped. A Type outside the seven handled
	/// values throws ArgumentOutOfRangeException, which fails the whole loader conversion.
	/// </summary>
	private static DataEntryCell ConvertCell(SDataEntryCell cell)
	{
		return cell.Type switch
		{
			SDataEntryCellType.String		=> new StringCell(cell.StringValue! ),
			SDataEntryCellType.Date			=> new DateCell(new LocalDate(cell.DateValue.Year, cell.DateValue.Month, cell.DateValue.Day)),
			SDataEntryCellType.Integer		=> new IntegerCell(cell.IntegerValue),
			SDataEntryCellType.Numeric		=> new NumericCell(cell.NumericValue),
			SDataEntryCellType.Incompatible => new IncompatibleCell(cell.IncompatibleValue! ),
			SDataEntryCellType.Empty		=> new EmptyCell(),
			SDataEntryCellType.Boolean		=> new BooleanCell(cell.BooleanValue),
			_								=> throw new ArgumentOutOfRangeException()
		};
	}

	/// <summary>
	/// An instance method, unlike ConvertCell, because the column data type goes through the
	/// injected dataTypeConverter.
	/// </summary>
	private SDataEntryLoaderColumn ConvertColumn(DataEntryColumn c)
	{
		return new SDataEntryLoaderColumn
		{
			Id = c.Id,
			ColumnName = c.ColumnName,
			DataType = dataTypeConverter.ToSerializationModel(c.DataType)
		};
	}

	private DataEntryColumn ConvertColumn(SDataEntryLoaderColumn c)
	{
		// Wraps the raw Id in a ColumnId. The name and data type are taken with ! and are not
		// checked for null here.
		return new DataEntryColumn(new ColumnId(c.Id), c.ColumnName!, dataTypeConverter.ToDomainModel(c.DataType!));
	}
}
